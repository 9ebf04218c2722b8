/*
 * Fills the card info popup's stat area from one InvenCard. Print hides the four stat displayers
 * for a manager-position card; for any other card it shows them and passes each stat its base
 * value, plus count, calculator and manager bonus. It then sets the limit-break count and resets
 * the increase labels and the expected-exp preview, leaving a view with no pending enhancement.
 */
using System;
using UnityEngine;


/// <summary>
/// 카드정보 팝업 스탯 표시 처리
/// </summary>
public class CardStatCtrls : MonoBehaviour
{
	#region UI Set

	public BasicStatDisplayBehaviour m_POWDisplayer;
	public BasicStatDisplayBehaviour m_TECDisplayer;
	public BasicStatDisplayBehaviour m_PHYDisplayer;
	public BasicStatDisplayBehaviour m_SPDDisplayer;

	public LimitBreakInfoBehaviour m_LimitBreak;

	// INCREASE (positive)
	public UILabel m_POWIncLabel;
	public UILabel m_TECIncLabel;
	public UILabel m_PHYIncLabel;
	public UILabel m_SPDIncLabel;

	public UILabel m_ReqExpLabel;
	

	public UISlider m_ExpProgressBar;

	public UISlider m_ExpectedExpProgressBar;
	public UILabel m_ExpectedLvUpLabel;

	#endregion

	/// <summary>
	/// The four displayers, the limit-break widget and the four increase labels are used without
	/// null checks and must be assigned; the required-exp label and both sliders are optional.
	/// </summary>
	public void Print(InvenCard cardInfo)
	{
		//
		// 매니저 관련 스탯 표시 처리
		//
		if (eChPositionExt.IsManager(cardInfo.CharInfo.Ch_Position))
		{
			m_POWDisplayer.gameObject.SetActive(false);
			m_TECDisplayer.gameObject.SetActive(false);
			m_PHYDisplayer.gameObject.SetActive(false);
			m_SPDDisplayer.gameObject.SetActive(false);
		}
		else
		{
			m_POWDisplayer.gameObject.SetActive(true);
			m_TECDisplayer.gameObject.SetActive(true);
			m_PHYDisplayer.gameObject.SetActive(true);
			m_SPDDisplayer.gameObject.SetActive(true);

			m_POWDisplayer.Display(cardInfo.POW, cardInfo.POWPlusCnt, cardInfo, NumValCalculator.CalcPOW, ManagementManager.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllPow));
			m_TECDisplayer.Display(cardInfo.TEC, cardInfo.TECPlusCnt, cardInfo, NumValCalculator.CalcTEC, ManagementManager.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllTec));
			m_PHYDisplayer.Display(cardInfo.PHY, cardInfo.PHYPlusCnt, cardInfo, NumValCalculator.CalcPHY, ManagementManager.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllPhy));
			m_SPDDisplayer.Display(cardInfo.SPD, cardInfo.SPDPlusCnt, cardInfo, NumValCalculator.CalcSPD, ManagementManager.Instance.GetIncValueByManager(cardInfo, eSKEFFECT.SK_Eff_IncAllSpd));
		}

		m_LimitBreak.SetLimitBreakCnt(cardInfo.LimitBreakCnt);

		// Initialize (강화 관련)
		m_POWIncLabel.text = string.Empty;
		m_TECIncLabel.text = string.Empty;
		m_PHYIncLabel.text = string.Empty;
		m_SPDIncLabel.text = string.Empty;

		if (m_ReqExpLabel != null)
		{
			// Shows 0 at max level, otherwise the exp still needed, inserted into the
			// ui_ch_nextlevel text; e.g. ReqExp 500 and Exp 320 give 180.
			m_ReqExpLabel.text = string.Format(DBManager.Instance.GetText("ui_ch_nextlevel"), cardInfo.IsMaxLv ? 0 : (cardInfo.ReqExp - cardInfo.Exp));
		}

		// Exp Progress Bar
		if (m_ExpProgressBar != null)
		{
			m_ExpProgressBar.sliderValue = cardInfo.ExpRate;
		}

		if (m_ExpectedExpProgressBar != null)
		{
			m_ExpectedExpProgressBar.sliderValue = 0.0f;
		}

		if (m_ExpectedLvUpLabel != null)
		{
			m_ExpectedLvUpLabel.text = string.Empty;
		}
	}
}
