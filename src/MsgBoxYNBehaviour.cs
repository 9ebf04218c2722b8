/*
 * Shows a reusable yes/no popup whose title, description and button captions are text IDs that
 * DBManager resolves when the box renders. Open stores the IDs and the yes callback, activates the
 * object and calls the virtual Render, which subclasses override to draw extra content. Activating
 * the box registers it with AppBackButtonManager and deactivating it unregisters it, so the back
 * button reaches AppBackButtonClick only while the box is shown. The helper openers can chain
 * boxes, for example a shortage notice whose yes opens a second box that sends the player to the
 * shop, loading the main scene first when needed.
 */
using UnityEngine;
using System;

public class MsgBoxYNBehaviour : MonoBehaviour
{
	public UILabel m_TitleLabel;
	public UILabel m_DescLabel;
	public UILabel m_YBtnLabel;
	public UILabel m_NBtnLabel;
	public UIButtonMessage m_CloseBtn;

	protected Action m_OnClickYesBtnFunc;//예 버튼 클릭 delegate
	/// <summary>
	/// When true, closing through the close button or the back button also runs the yes callback
	/// once; Open sets it and both click handlers clear it.
	/// </summary>
	protected bool m_IsCallFuncWhenClose = false;

	protected string m_TitleID = string.Empty;//Title 글자 id
	protected string m_DescID = string.Empty;//설명 글자 id
	protected string m_YesTextID = string.Empty;//Yes버튼 글자 id
	protected string m_NoTextID = string.Empty;//No버튼 글자 id

	/// <summary>
	/// Runs when Open activates a hidden box; calling Open on a box that is already active does not
	/// run it again, so the sound does not replay.
	/// </summary>
	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
		CSoundManager.Instance.PlaySound("snd_button_open1", true);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	/// <summary>
	/// Hiding comes first, which triggers OnDisable and unregisters the back button handler. The
	/// yes callback then runs only when the close flag is set, and the flag is cleared before the
	/// call so a second close cannot run it again.
	/// </summary>
	protected virtual void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
		if (m_IsCallFuncWhenClose && m_OnClickYesBtnFunc != null)
		{
			m_IsCallFuncWhenClose = false;
			m_OnClickYesBtnFunc();
		}
	}

	void OnClickYesBtn()
	{
		CSoundManager.Instance.PlaySound("snd_button_confirm", true);

		// Clearing the flag means a later close cannot run this opening's callback again; a null
		// callback makes yes only close.
		m_IsCallFuncWhenClose = false;
		this.gameObject.SetActive(false);
		if (m_OnClickYesBtnFunc != null)
		{
			m_OnClickYesBtnFunc();
		}
	}

	/// <summary>
	/// Null title or description become empty IDs, and null button IDs fall back to the confirm and
	/// cancel captions. The object is activated before Render, so OnEnable has run by the time the
	/// labels are filled.
	/// </summary>
	public void Open(	Action onClickYesBtnFunc,
						string title_id = null,
						string desc_id = null,
						string y_text_id = null,
						string n_text_id = null,
						bool isCallFuncWhenClose = false)
	{
		// MenuMain exists only in some scenes, so the popup-menu call is skipped elsewhere.
		if (MenuMain.instance != null)
		{
			MenuMain.instance.SetPopupMenuUnShow(true);
		}

		this.gameObject.SetActive(true);

		m_OnClickYesBtnFunc = onClickYesBtnFunc;

		m_TitleID = (title_id != null) ? title_id : string.Empty;
		m_DescID = (desc_id != null) ? desc_id : string.Empty;
		m_YesTextID = (y_text_id != null) ? y_text_id : "ui_ch_button_confirm";
		m_NoTextID = (n_text_id != null) ? n_text_id : "ui_ch_button_cancel";
		m_IsCallFuncWhenClose = isCallFuncWhenClose;

		Render();
	}

	// 문자열로 넘어올 때
	public void OpenByFullStrDesc(Action onClickYesBtnFunc, 
									string title_id = null,
									string descStr = null,
									string y_text_id = null,
									string n_text_id = null,
									bool isCallFuncWhenClose = false)
	{
		// A null description makes Render fill the label from an empty ID first; the raw string
		// written afterwards replaces it, so this order must stay.
		Open(onClickYesBtnFunc, title_id, null, y_text_id, n_text_id, isCallFuncWhenClose);

		if(m_DescLabel != null)
			m_DescLabel.text = descStr;
	}

	//창을 열기 전에 셋팅을 한다.
	protected virtual void Render()
	{
		//string대신 dataID로 가져가기(string은 dbmanager내에서 처리)
		m_TitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(m_TitleID);

		if (m_DescLabel != null)
			m_DescLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(m_DescID);

		m_YBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(m_YesTextID);

		if (m_NBtnLabel != null)
			m_NBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(m_NoTextID);

		if (m_CloseBtn != null)
			m_CloseBtn.gameObject.SetActive(true);
	}

	#region Additional Method
	public void OpenShortageCashNotice(MsgBoxYNBehaviour nextMsgBoxYN, string title_id = null, string desc_id = null)
	{
		// Chains two boxes: yes on this notice opens nextMsgBoxYN as the buy-cash prompt, so
		// nextMsgBoxYN must be non-null by the time yes is clicked.
		Open(() => nextMsgBoxYN.OpenGotoShopForBuyCash(), title_id, desc_id);
	}

	public void OpenShortageGoldNotice(MsgBoxYNBehaviour nextMsgBoxYN, string title_id = null, string desc_id = null)
	{
		Open(() => nextMsgBoxYN.OpenGotoShopForBuyGold(), title_id, desc_id);
	}

	public void OpenGotoShopForBuyCash(string title_id = null, string desc_id = null)
	{
		// Null IDs fall back to fixed text IDs; yes leads to OnConfirmGotoShopForBuyCash.
		if (title_id == null)
			title_id = "ui_ch_specialization_reset_buy_title";
		if (desc_id == null)
			desc_id = "ui_ch_specialization_reset_buy";

		Open(OnConfirmGotoShopForBuyCash, title_id, desc_id);
	}

	public void OpenGotoShopForBuyGold(string title_id = null, string desc_id = null)
	{
		if (title_id == null)
			title_id = "ui_transfer_chronostone_shortage_gold_title";
		if (desc_id == null)
			desc_id = "ui_transfer_chronostone_shortage_gold";

		Open(OnConfirmGotoShopForBuyGold, title_id, desc_id);
	}

	void OnConfirmGotoShopForBuyCash()
	{
		if (CardInfoPopup.Instance != null && CardInfoPopup.Instance.gameObject.activeSelf)
			CardInfoPopup.Instance.gameObject.SetActive(false);

		// When MenuMain is present, the shop opens in place after the card-manage or gacha scene
		// is left through its own back button. Otherwise a queued message asks the main scene to
		// open the cash page once LoadScene brings it up.
		if (MenuMain.instance != null)
		{
			if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN_CARDMANAGE && CardManageMain.Instance != null)
			{
				CardManageMain.Instance.OnClickPrevSceneBtn();
			}
			else if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN_GACHA && GachaScenePanel.Instance != null)
			{
				GachaScenePanel.Instance.OnClickPrevSceneBtn();
			}

			MenuMain.instance.OpenBuyCashPage();
		}
		else
		{
			// 메인에서 상점쪽 열어줘.
			MsgOverScenesManager.Instance.PutMsg("OpenBuyCashPage");
			LoadSceneManager.Instance.LoadScene(eSCENE.MAIN);
		} 
	}

	void OnConfirmGotoShopForBuyGold()
	{
		if (CardInfoPopup.Instance != null && CardInfoPopup.Instance.gameObject.activeSelf)
			CardInfoPopup.Instance.Close();

		if (MenuMain.instance != null)
		{
			if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN_CARDMANAGE && CardManageMain.Instance != null)
			{
				CardManageMain.Instance.OnClickPrevSceneBtn();
			}
			else if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN_GACHA && GachaScenePanel.Instance != null)
			{
				GachaScenePanel.Instance.OnClickPrevSceneBtn();
			}

			if (SpiritStoneManageMain.Instance != null && SpiritStoneManageMain.Instance.gameObject.activeSelf)
				SpiritStoneManageMain.Instance.OnClickPrevBtn();

			// 거래소가 열려있는 상태일 경우 거래소를 끈다.
			if(SubSceneManager.Instance != null)
			{
				SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.TRANSFER_MARKET, false);
				if(MenuMain.instance.teamformationView != null)
					MenuMain.instance.teamformationView.setCloseSafe();

				MenuMain.instance.SetShowParentBackGround(true);
				MenuMain.instance.subContentsMenuBg.SetActive(true);
				MenuMain.instance.AllInitGameList();
			}

			MenuMain.instance.OpenBuyGoldPage();
		}
		else
		{
			// 메인에서 상점쪽 열어줘.
			MsgOverScenesManager.Instance.PutMsg("OpenBuyGoldPage");
			LoadSceneManager.Instance.LoadScene(eSCENE.MAIN);
		}
	}

	public void OpenPurchaseFail(string title = "login_guest_purchase_fail_tiltle", string desc = "login_guest_purchase_fail")
	{
		// Uses the notice box of the first active package popup, checked in the order bonus,
		// daily, monthly, one year, so the failure shows above it. With none active, or without
		// MenuMain, this box is used, and the null callback makes yes only close.
		MsgBoxYNBehaviour msgBox = this;
		if (MenuMain.instance != null)
		{
			//패키지 등등 포팝업 위에 띄우기 
			if (MenuMain.instance.MsgBoxBonusPackage != null
				&& MenuMain.instance.MsgBoxBonusPackage.gameObject.activeSelf)
			{
				msgBox = MenuMain.instance.MsgBoxBonusPackage.m_MsgboxNotice;
			}
			else if (MenuMain.instance.MsgBoxDailyPackage != null
				&& MenuMain.instance.MsgBoxDailyPackage.gameObject.activeSelf)
			{
				msgBox = MenuMain.instance.MsgBoxDailyPackage.m_MsgboxNotice;
			}
			else if (MenuMain.instance.MsgBoxMonthlyPackage != null &&
				MenuMain.instance.MsgBoxMonthlyPackage.gameObject.activeSelf)
			{
				msgBox = MenuMain.instance.MsgBoxMonthlyPackage.m_MsgboxNotice;
			}
			else if (MenuMain.instance.MsgBox1YearPackage != null &&
				MenuMain.instance.MsgBox1YearPackage.gameObject.activeSelf)
			{
				msgBox = MenuMain.instance.MsgBox1YearPackage.m_MsgboxNotice;
			}
		}

		msgBox.Open(null, title, desc);
	}

	public void OpenPlayPromoMovie()
	{
		Open(Util.PlayPromoMovie, "ui_opening_movie_title", "ui_opening_movie");
	}

	#endregion//Additional Method

	#region BackButton Interface
	public void AppBackButtonClick()
	{
		// A close button that exists but is hidden blocks the back button; with no close button
		// assigned, back always closes.
		if (m_CloseBtn != null && m_CloseBtn.gameObject.activeSelf == false)
			return;

		OnClickCloseBtn();
	}
	#endregion
}
