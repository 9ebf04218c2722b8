/*
 * Shows a character card before and after evolution, with its material slots, gold cost and
 * confirm button, and runs the evolution once the server replies. Open builds the after card from
 * the evolution table and renders both sides; confirm sends the card and material handles.
 * OnRecvEvolution keeps the reply, covers the screen and plays EvolutionEffect with the slot
 * materials. That effect's callback starts the ShowEffect card animation, whose end closes the
 * popup, opens the result in CardInfoPopup and returns to the calling menu. Instance points at
 * this object only while it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionPopupBehaviour : MonoBehaviour
{
    public UILabel m_CharLabel;
    public FullSizeCard m_BeforeFullSizeCard;
    public BasicStatDisplayBehaviour m_BeforePOWDisplayer;
    public BasicStatDisplayBehaviour m_BeforeTECDisplayer;
    public BasicStatDisplayBehaviour m_BeforePHYDisplayer;
    public BasicStatDisplayBehaviour m_BeforeSPDDisplayer;
	public List<SpecializeSlotBehaviour> m_BeforeSkillSlots;
    public UISprite m_BeforeFakeSpr;
    public FullSizeCard m_AfterFullSizeCard;
    public BasicStatDisplayBehaviour m_AfterPOWDisplayer;
    public BasicStatDisplayBehaviour m_AfterTECDisplayer;
    public BasicStatDisplayBehaviour m_AfterPHYDisplayer;
    public BasicStatDisplayBehaviour m_AfterSPDDisplayer;
	public List<SpecializeSlotBehaviour> m_AfterSkillSlots;
    public UISprite m_AfterFakeSpr;
	public List<CardListUIContentCopy> m_MatSlots;

	public UILabel m_GoldLabel;
	public UIButton m_ConfirmBtn;
	public EvolutionEffect m_Evolution;
	public GameObject m_ScreenCoverObj;
	public ShowEffect m_ShowEffect;

    private InvenCard m_BeforeCard;
    private InvenCard m_AfterCard;
    private List<InvenCard> m_MatCards;

    /// <summary>
    /// Server reply kept from OnRecvEvolution until OnFinishPerform uses it to open the resulting
    /// card. Open clears it for each new preview.
    /// </summary>
    private SC_Evolution m_TempRecvMsg = null;

    public static EvolutionPopupBehaviour Instance { get; private set; }
    
    private void OnEnable()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Instance = null;

        // Closing by any path rewinds the evolution effect and the card animation, so the next
        // Open starts clean.
        m_Evolution.ResetEffect();
        m_Evolution.gameObject.SetActive(false);
        m_ScreenCoverObj.SetActive(false);
        m_ShowEffect.ResetAni();
    }

    /// <summary>
    /// Returns false, without showing the popup, when the card has no evolution entry. hasMatCard
    /// is read by slot index for each filled material slot, so it needs an entry for each of those.
    /// </summary>
    public bool Open(InvenCard card, List<InvenCard> matCards, List<bool> hasMatCard, bool bShortageGold)
    {
        m_TempRecvMsg = null;

        m_BeforeCard = card;
        m_MatCards = matCards;

        m_CharLabel.text = string.Format("{0} {1}", SingletonBehaviour<DBManager>.Instance.GetText(card.CharInfo.Ch_Name_ID_Symbol), string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_detail_stats_popup_grade"), card.CharInfo.Ch_Value));
		Evolution evolution = SingletonBehaviour<DBManager>.Instance.GetEvolution(card.CharInfo.Ch_Evolution1);
		if(evolution == null)
		{
			return false;
		}

        byte upgradedValueCnt = card.UpgradedValueCnt;
        byte lvBreakCnt = card.LvBreakCnt;
        ushort cloverCnt = card.CloverCnt;
        // The after card takes the evolution result as its character and keeps the before card's
        // level, experience, limit break and stat plus counts. It must exist before the before
        // card is rendered, because RenderCard reads m_AfterCard.ActiveSkill.
        m_AfterCard = new InvenCard(0, 
                                    evolution.Evol_Result, 
                                    card.Lv, 
                                    card.Exp, 
                                    card.LimitBreakCnt, 
                                    card.POWPlusCnt, 
                                    card.TECPlusCnt, 
                                    card.PHYPlusCnt, 
                                    card.SPDPlusCnt, 
                                    0, 
                                    null, 
                                    null, 
                                    upgradedValueCnt,
                                    lvBreakCnt,
                                    cloverCnt,
                                    false);

        gameObject.SetActive(true);
        RenderCard(m_BeforeCard, m_BeforeFullSizeCard, m_BeforePOWDisplayer, m_BeforeTECDisplayer, m_BeforePHYDisplayer, m_BeforeSPDDisplayer, m_BeforeSkillSlots);
        RenderCard(m_AfterCard, m_AfterFullSizeCard, m_AfterPOWDisplayer, m_AfterTECDisplayer, m_AfterPHYDisplayer, m_AfterSPDDisplayer, m_AfterSkillSlots);

		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_BeforeFakeSpr, m_BeforeCard);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_AfterFakeSpr, m_AfterCard);

		//진화조건을 만날 시 이펙트.
		for (int i = 0; i < m_AfterSkillSlots.Count;++i)
		{
			// A slot flashes when it gains a skill or changes skill key; a skill dropped by
			// evolution does not flash. Before slots are read at the same index, so that list must
			// be at least as long.
			if ((m_BeforeSkillSlots[i].SkillInfo == null && m_AfterSkillSlots[i].SkillInfo != null) ||
				(m_BeforeSkillSlots[i].SkillInfo != null && m_AfterSkillSlots[i].SkillInfo != null &&
				m_BeforeSkillSlots[i].SkillInfo.Key != m_AfterSkillSlots[i].SkillInfo.Key))
			{
				m_AfterSkillSlots[i].StartEff();
			}
		}

		// 재료에 들어간 골드를 표시합니다.
        m_GoldLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_detail_stats_popup_consume"), 
            UIUtil.ConvertToNumStrWithComma(evolution.Evol_Cost));

		for (int i = 0; i < m_MatSlots.Count; i++)
		{
			CardListUIContentCopy content = m_MatSlots[i];
			// Materials and counts are parallel lists; an index past either list, or a zero id or
			// count, leaves the slot empty. For example, materials [101, 205], counts [1, 3] and
			// four slots give 101 with no count text, 205 labelled "*3", and two empty slots.
			int nIndex = evolution.Evol_Materials.Count > i ? evolution.Evol_Materials[i] : 0;
            int nCount = evolution.Evol_Material_counts.Count > i ? evolution.Evol_Material_counts[i] : 0;

			if (nIndex == 0 || nCount == 0)
			{
				content.CardInfo = null;
			}
			else
			{
				// A level 1 card built from the table id, used only to display the material.
				content.CardInfo = new InvenCard(0, nIndex, 1, 0, 0, 0, 0, 0, 0, 0, null, null);

                if(nCount > 1)
                    content.PrintText(string.Format("*{0}", nCount));

				// Slots the player lacks are marked fictional; StartEvolutionEffect stops at the
				// first such slot.
				content.IsFictional = !hasMatCard[i];
			}
		}

		UILabel confirmBtnLabel = m_ConfirmBtn.GetComponentInChildren<UILabel>();

        // Missing materials take priority over a gold shortage: any false in hasMatCard shows the
        // material text, and the gold flag is checked only if all are true. An empty hasMatCard
        // counts as having every material.
        bool bEnable = true, hasMats = true;
        foreach (var hasCard in hasMatCard)
		{
		    if (hasCard == false)
		    {
		        hasMats = false;
		        break;
		    }
		}
        if(hasMats == false)            
        {
            confirmBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_evol_material_fail");
            bEnable = false;
        }
        else if(bShortageGold)
        {
            confirmBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_upg_run_fail");
            bEnable = false;
        }
        else
            confirmBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_lt_arousal_button");
		m_ConfirmBtn.SetEnableWithLabel(bEnable, true);      
        return true;
    }
    
    private	void RenderCard(InvenCard card, FullSizeCard fullSizeCard, BasicStatDisplayBehaviour powDisplay, BasicStatDisplayBehaviour tecDisplay, BasicStatDisplayBehaviour phyDisplay, BasicStatDisplayBehaviour spdDisplay, List<SpecializeSlotBehaviour> skSlots)
    {
        // Managers show no basic stats, and their skill levels come from the main and passive
        // skill levels instead of specialize levels.
        bool bManager = card.CharInfo.Ch_Position.IsManager();

        fullSizeCard.CardInfo = card;

        // 기초 스탯 설정(설정 방법이 다르므로 우선 조건문으로 구분합니다)
        powDisplay.Display(card.POW, card.POWPlusCnt, card, NumValCalculator.CalcPOW, 0);
        tecDisplay.Display(card.TEC, card.TECPlusCnt, card, NumValCalculator.CalcTEC, 0);
        phyDisplay.Display(card.PHY, card.PHYPlusCnt, card, NumValCalculator.CalcPHY, 0);
        spdDisplay.Display(card.SPD, card.SPDPlusCnt, card, NumValCalculator.CalcSPD, 0);

        powDisplay.gameObject.SetActive(!bManager);
        tecDisplay.gameObject.SetActive(!bManager);
        phyDisplay.gameObject.SetActive(!bManager);
        spdDisplay.gameObject.SetActive(!bManager);

        // idx advances with i, so slot i shows specialized skill i.
        int idx = 0;
		Skill sk = null;
		for (int i = 0; i < skSlots.Count; i++)
		{
			sk = card.GetSpecializedSkill(idx);
			
			// 매니저 스킬은 특수 처리 합니다.
			if (bManager)
			{
				// For managers, the active skill's slot uses MainSkLv. On the before card it also
				// passes the after card's active skill for comparison, while the after card passes
				// null.
				if (sk == card.ActiveSkill)
				{
					Skill beforeSk = (card == m_AfterCard) ? null : m_AfterCard.ActiveSkill;
					skSlots[i].SetData(sk, 1, card.Lv, true, (byte)card.MainSkLv, beforeSk);
				}
				else
				{
					skSlots[i].SetData(sk,(byte) card.ManagerPassiveSkLv, card.Lv, true);
				}
			}
			else
			{
				skSlots[i].SetData(sk, card.GetSpecializeLv(idx), card.Lv);
			}

			idx++;
		}
    }

	#region Button Actions
	private void OnClickCancelBtn()
	{
		gameObject.SetActive(false);
	}

	private void OnClickConfirmBtn()
	{
		CS_Evolution sendMsg = new CS_Evolution();
		sendMsg.original_card_handle = m_BeforeCard.Handle;
		int idx = 0;
		// Null entries are skipped, so handles are packed from index 0 in list order.
		foreach (InvenCard matCard in m_MatCards)
		{
			if (matCard != null)
			{
				sendMsg.material_card_handle[idx++] = matCard.Handle;
			}
		}

		// Nothing else happens here; the effect starts only when the reply arrives through
		// OnRecvEvolution.
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
	}
    #endregion

	private void StartEvolutionEffect()
	{
		m_Evolution.gameObject.SetActive(true);

		List<InvenCard> matsM = new List<InvenCard>();
		// Collects slot cards in order and stops at the first empty or fictional slot, so one
		// missing material leaves every later slot out of the effect.
		foreach(var mat in m_MatSlots)
		{
			if(mat.CardInfo!= null)
			{
                if (mat.IsFictional)
                    break;
                else
				    matsM.Add(mat.CardInfo);
			}
			else
			{
				break;
			}
			
		}

		m_Evolution.StartEvolutionEffect(m_BeforeCard, m_AfterCard, matsM, ()=> { OnFinishedEvolution(); });
	}

	/// <summary>
	/// bDoNextPerform is false only from the back button and skips the card animation; the effect
	/// and the screen cover are hidden either way.
	/// </summary>
	private void OnFinishedEvolution(bool bDoNextPerform = true)
	{
        if(bDoNextPerform)
	        m_ShowEffect.StartCardAni(m_AfterCard, OnFinishPerform);
        m_Evolution.gameObject.SetActive(false);
		m_ScreenCoverObj.SetActive(false);
	}

    private void OnFinishPerform()
    {
        // Deactivating runs OnDisable, which clears Instance and rewinds the effects before the
        // result popup opens.
        gameObject.SetActive(false);

        if (m_TempRecvMsg != null)
        {
            // Only when a server reply was stored is the result card looked up by its handle and
            // opened in the parent's CardInfoPopup.
            transform.parent.GetComponent<CardInfoPopup>().Open(Singleton<Inventory>.Instance.GetCard(m_TempRecvMsg.replaced_card.iHandle),
                                                m_TempRecvMsg.isnewcard == 1, true, null, false, false, true, false, true);
        }

        // 보유 카드(팀편성) / 보유 카드(강화)
        if (MenuMain.instance != null)
        {
        	//팀편성
            if (MenuMain.instance.teamformationView != null && MenuMain.instance.teamformationView.IsOpen)
            {
            	//팀편성 - 보유카드 - 상세팝업 - 진화 - 종료
                MenuMain.instance.onGotoBack();
            }
            else if (ManagementMain.Instance != null && ManagementMain.Instance.ManagementSelection != null && ManagementMain.Instance.ManagementSelection.IsOpen)
            {
            	//강화 - 보유카드 - 상세팝업 - 진화 - 종료
            	ManagementMain.Instance.ManagementSelection.setClose();
            }
            else if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN_CARDMANAGE && CardManageMain.Instance != null)
            {
                // 보유카드 -> 각성 -> 진화 -> 종료
                CardManageMain.Instance.OnEvolutionFinished();
            }
        }

        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    public void OnRecvEvolution(SC_Evolution msg)
    {
        m_TempRecvMsg = msg;
        m_ScreenCoverObj.SetActive(true);

        StartEvolutionEffect();
    }

	public void OnAppBackButtonClick()
	{
		CSoundManager.Instance.StopSound();
		// A visible evolution effect or an enabled collider on the card animation means a play is
		// under way. In that case both stages end at once through the normal ending steps;
		// otherwise back just closes the popup.
		if(m_Evolution.gameObject.activeSelf || m_ShowEffect.collider.enabled)
		{//어느 특정 상태에서만 진행되는 상황. 
			OnFinishedEvolution(false);		//이펙트 중지
			OnFinishPerform(); //current Flow stop. 
		}
		else
		{
			OnClickCancelBtn();
		}
	}
}
