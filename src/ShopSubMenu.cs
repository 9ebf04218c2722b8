/*
 * Builds a fourteen-day returning-user reward calendar popup and a shop sub menu that opens the
 * cash, gold and match shop pages. The popup reads the player's login count from
 * PlayerAssetManager, fills one QuietDailyEventItem per day, and records the shown day in
 * PlayerPrefs so login-driven showings happen once per day count. The shop menu tweens its
 * category buttons in and out, then reuses one list panel and grid for every page. Before filling,
 * each page clears the grid and restores the panel's saved position and clip range. The match page
 * fills asynchronously from a network reply, and the gold page may run a coroutine for a timed
 * sale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class QuietDailyEventItem : MonoBehaviour
{


	public UILabel			LabelDay;
	public UILabel			LabelValue;

	public UISprite			SprType;
	public UISprite			SprTodayFrame;
	public Transform		ParentCheck;

	public TweenAlpha		TwAlpha;
	public TweenScale		TwScale;

	public CSwitchOnOff2	Switchonoff;


	/// <summary>
	/// Fills one day cell from its reward row. nTodayIndex is the zero-based login day, and Index
	/// is one-based, so a day counts as claimed when Index-1 &lt;= nTodayIndex. For example, with
	/// nTodayIndex 2, Index 1 through 3 are checked and Index 4 is not.
	/// </summary>
	public void SetEventItem( int nTodayIndex , ReturnUser ReturnUserData , bool bToday )
	{

		LabelDay.text = ReturnUserData.Index.ToString();			
		LabelValue.text = GetTypeValue(ReturnUserData);
		LabelValue.color = Singleton<ResourceManager>.Instance.GetRewardColor(ReturnUserData.Content);

		// Random box rewards get an outlined label in their own outline color on top of the reward
		// color set above.
		if (ReturnUserData.Content == eMissionRewardType.ITEMBOX||ReturnUserData.Content == eMissionRewardType.CARDBOX)
		{
			LabelValue.effectStyle	  = UILabel.Effect.Outline;
			LabelValue.effectColor	  = Singleton<ResourceManager>.Instance.GetRewardOutLineColor(ReturnUserData.Content);
		}
		
		bool bCheck = (nTodayIndex >= (ReturnUserData.Index-1))?true:false;

		SprType.spriteName = GetTypeSpriteName(ReturnUserData);
		Singleton<ResourceManager>.Instance.SetSpriteOriginScale(SprType);
		
		// Card rewards have no sprite name of their own, so the character thumbnail replaces it.
		// The sprite is nudged 0.1 along z and forced to 79x79, overriding the origin scale just
		// applied.
		if (ReturnUserData.Content == eMissionRewardType.CARD)
		{
			Character CharData = SingletonBehaviour<DBManager>.Instance.GetCharacter(ReturnUserData.Value);
			Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( SprType , CharData );
			SprType.transform.localPosition = SprType.transform.localPosition + Vector3.forward*0.1f;
			SprType.transform.localScale = new Vector3(79f,79f,1f);
		}
		if (ReturnUserData.Content == eMissionRewardType.ITEMBOX||ReturnUserData.Content == eMissionRewardType.CARDBOX)
		{
			SprType.transform.localScale = new Vector3(79f,79f,1f);
		}

		ParentCheck.gameObject.SetActive( bCheck );
		SprTodayFrame.gameObject.SetActive( bToday );

		// Claimed days are dimmed to half alpha on both icon and text.
		SprType.alpha = bCheck?0.5f:1f;
		LabelValue.alpha = bCheck?0.5f:1f;

		// Only today's cell starts the pulsing alpha and scale tweens and the on/off switch.
		// EnableByButtonClick turns these off again.
		if (bToday)
		{
			TwAlpha.enabled = true;
			TwScale.enabled = true;

			Switchonoff.enabled =true;
		}
	}


	/// <summary>
	/// Stops today's highlight animation and hides the frame, leaving the claimed and dimmed state
	/// as it was.
	/// </summary>
	public void EnableByButtonClick()
	{
		TwAlpha.enabled = false;
		TwScale.enabled = false;

		Switchonoff.enabled =false;
		
		SprTodayFrame.gameObject.SetActive(false);
	}


	/// <summary>
	/// Returns the localized amount text for a reward. BP and EXP show no text. Currency types
	/// insert Value into a format string. A card shows the character's localized name. A box shows
	/// its name by box id, or a generic box text formatted with 0 when the box row is missing.
	/// </summary>
	private string GetTypeValue(Dailyevent DailyEventData)
	{
		switch (DailyEventData.Content) 
		{
		case	eMissionRewardType.BP:
		case	eMissionRewardType.EXP:
			return string.Empty;
		case	eMissionRewardType.CRY:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_CRY"), DailyEventData.Value );
		case	eMissionRewardType.FP:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_FP"), DailyEventData.Value );
		case	eMissionRewardType.GOLD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_Gold"), DailyEventData.Value );
		case	eMissionRewardType.GP:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_GP"), DailyEventData.Value  );
		case	eMissionRewardType.CARD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_CARD")
				, SingletonBehaviour<DBManager>.Instance.GetText(SingletonBehaviour<DBManager>.Instance.GetCharacter(DailyEventData.Value ).Ch_Name_ID_Symbol));
		case	eMissionRewardType.CARDBOX:
			Box	BoxData = SingletonBehaviour<DBManager>.Instance.GetBox(DailyEventData.Value);
			if (BoxData!=null)
			{
				return SingletonBehaviour<DBManager>.Instance.GetText( string.Format("box_name_character_{0}",BoxData.Box_id) );
			}
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_randombox_player_singular"),0);
		case	eMissionRewardType.ITEMBOX:
			Boxitem BoxItemData = SingletonBehaviour<DBManager>.Instance.GetBoxItem(DailyEventData.Value);
			if (BoxItemData!=null)
			{
				return SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_item_{0}",BoxItemData.Box_id));
			}
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_randombox_spirit_singular"),0);
			
		}	
		return string.Empty;
	}


	/// <summary>
	/// Maps reward type to an atlas sprite name. Cards return empty because SetEventItem draws a
	/// character thumbnail instead.
	/// </summary>
	private string GetTypeSpriteName(Dailyevent DailyEventData)
	{
		switch (DailyEventData.Content) 
		{
		case	eMissionRewardType.EXP:
		case	eMissionRewardType.BP:
		case	eMissionRewardType.CARD:
			return string.Empty;
		case	eMissionRewardType.CRY:
			return "crystal_icon_m2";
		case	eMissionRewardType.FP:
			return "friendShip_icon_s";
		case	eMissionRewardType.GOLD:
			return "MissonReward_txt_gold";
		case	eMissionRewardType.GP:
			return "honor_icon_s";
		case	eMissionRewardType.CARDBOX:
			return "randomBox_card";
		case	eMissionRewardType.ITEMBOX:
			return "randomBox_stone";

		}	
		return string.Empty;
	}
}


public class QuietDailyEventPopup : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key pattern; {0} is the user handle, so each account on the device keeps its own
	/// last-shown day.
	/// </summary>
	const string c_strSaveDay = "QuietDailyEvent{0}";
	const string c_strSaveDayData = "QuietDailyEventDay_";
	
	/// <summary>
	/// Number of day cells; arQuietDailyEventItems must hold this many assigned items or the fill
	/// loops fail.
	/// </summary>
	const int	c_MaxEventCount = 14;

	public Transform m_ParentBox;
	public Transform m_ParentBottom;
	public Transform m_ParentList;
	public UILabel   LabelBottomInfo;

	int m_nDay;

	ReturnUser m_QuietDailyEventData;


	public QuietDailyEventItem[]	arQuietDailyEventItems = new QuietDailyEventItem[c_MaxEventCount];



	public string SaveUserDaily{
		get{
			return string.Format(c_strSaveDay, SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle); }}


	/// <summary>
	/// Each activation rebuilds every cell from current data. The day is the login count minus one,
	/// so a count of 3 makes day index 2 today.
	/// </summary>
	private void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject( this );

		m_nDay = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin -1;

		m_QuietDailyEventData = SingletonBehaviour<DBManager>.Instance.GetQuietDailyEvent(m_nDay); 

		// Saving here means that once the popup has been shown, IsValidShowDailyEvent(true)
		// returns false until the login count changes.
		SaveDailyEvent();

		for (int i=0; i< c_MaxEventCount; i++)
		{
			ReturnUser DailyEventData = SingletonBehaviour<DBManager>.Instance.GetQuietDailyEvent(i);
			// Today is the row whose object compares equal with == to the one fetched for m_nDay.
			bool bToday = (DailyEventData == m_QuietDailyEventData)?true:false;
			arQuietDailyEventItems[i].SetEventItem( m_nDay , DailyEventData , bToday  );
		}
		// Shows the one-based day number, so index 2 displays as 3.
		LabelBottomInfo.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_returnuser_reward_give"), (m_nDay+1));
		m_ParentBottom.gameObject.SetActive( true );
		// Replays the bottom panel's slide-in from its start each time the popup opens.
		var TPB = m_ParentBottom.GetComponent<TweenPosition>();
		TPB.Play( true );
		TPB.Reset();
	}


	private void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject( this );
	}
	

	/// <summary>
	/// Decides whether the popup may appear. It never appears while the tutorial instance exists or
	/// when the login count is 0. A manual request is otherwise always allowed. A login-driven
	/// request is allowed only when the stored value differs from the current day string, for
	/// example "QuietDailyEventDay_3" stored while the count is now 4.
	/// </summary>
	public bool IsValidShowDailyEvent(bool ByLogin)
	{
		if( TutorialManager.CreateInstance  ){
			return false;
		}

		if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin ==0)
			return false;

		if (ByLogin)
		{
			string strValue = c_strSaveDayData+SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin;
			if (PlayerPrefs.GetString( SaveUserDaily )!= strValue)
				return true;
			else
				return false;
		}
		return true;

	}

	private void SaveDailyEvent()
	{
		string strValue = c_strSaveDayData+SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin;
		PlayerPrefs.SetString( SaveUserDaily, strValue );
	}
	

	/// <summary>
	/// Clears the today highlight on all fourteen cells and hides the bottom info panel.
	/// </summary>
	public void EnableByButtonClick()
	{
		for (int i=0; i< c_MaxEventCount; i++)
		{
			ReturnUser DailyEventData = SingletonBehaviour<DBManager>.Instance.GetQuietDailyEvent(i);
			arQuietDailyEventItems[i].EnableByButtonClick();
		}
		m_ParentBottom.gameObject.SetActive( false );
	}

	void CloseBtnClick()
	{
		gameObject.SetActive(false);
	}


	public void AppBackButtonClick()
	{
		CloseBtnClick();
	}


}


public class ShopSubMenu : MonoBehaviour
{
    // 편차 + = Grid_padding + border
    private const float C_CASH_WIDTH = 170f + 30f + 35f;
    private const float C_MATCH_WIDTH = 145f + 30f + 25f;
    public List<UITweener> m_ContentTwList;
    public GameObject m_CategoryListObj;
    public UISpriteAnimationInstant m_CashEffectAni;

    //----------BuyCashPage
    public GameObject m_BuyCashPageObj;
    public SimpleComeOutBehaviour m_CashList;
    public SimpleComeOutBehaviour m_TitleBar;
	public SimpleComeOutBehaviour m_MatchShopTitleBar;
    public UIPanel m_BuyCashPageListPanel;
    public UIGrid m_BuyCashPageGrid;
    public GameObject m_CashListItemPrefab;
	public GameObject m_GoldListItemPrefab;
	public GameObject m_MatchShopListItemPrefab;
    public UILabel m_LabelTitle;
	public UILabel m_LabelMatchShopTitle;

    public GameObject m_LebiBalanceObj;
    public UILabel m_LebiBalanceValueLabel;
	public GameObject m_RemainTimeObj;
	public UISlider m_RemainTimeProgressBar;
	public UILabel m_RemainTimeLabel;
    //-------------end! BuyCashPage


    private bool m_IsInit = false;
    private bool m_IsShow = false;
    private Vector3 m_BuyCashPageListPanelOriginPos;
    private Vector4 m_BuyCashPageListPanelOriginClipRange;

	private eSHOPPAGE			m_ShopPage;
	System.DateTime?			m_GoldSaleEventEndTime;
	uint						m_GoldSaleEventTotalSec;

    public bool IsShow
    {
        get
        {
            return m_IsShow;
        }
    }

    /// <summary>
    /// Lazy setup run on every Open call, guarded by m_IsInit. It captures the list panel's
    /// starting position and clip range so each page can restore them after scrolling.
    /// </summary>
    private void Init()
    {
        if(m_IsInit) return;
        m_BuyCashPageListPanelOriginPos = m_BuyCashPageListPanel.transform.localPosition;
        m_BuyCashPageListPanelOriginClipRange = m_BuyCashPageListPanel.clipRange;
        m_CashList.OnEndCloseFunc = () =>
        {
            m_BuyCashPageObj.SetActive(false);
        };
        // Forms a loop: when the cash effect finishes, it waits one second and resets the
        // animation, which plays to the end and schedules the next reset.
        m_CashEffectAni.OnFinished = () =>
        {
            Invoke("StartCashEffectAni",1.0f);
        };
        m_IsInit = true;
		m_ShopPage = eSHOPPAGE.NOTHING;
    }

    private void StartCashEffectAni()
    {
        m_CashEffectAni.Reset();
    }

    /// <summary>
    /// Shows or hides the category menu with tweens and ignores calls that would not change state.
    /// </summary>
    public void Open(bool flag)
    {
        Init();
        if(m_IsShow == flag) return;
        m_IsShow = flag;
        if(flag)
        {
            m_ContentTwList[0].onFinished = null;
            m_CategoryListObj.SetActive(true);
            StartCashEffectAni();
            AppBackButtonManager.Instance.AddObject(this);
        }
        else
        {
            // On close, the category objects stay active and the back-button registration stays in
            // place until the first tween finishes playing in reverse. This keeps the buttons
            // visible during the fade.
            m_ContentTwList[0].onFinished = (tween) =>
            {
                m_CategoryListObj.SetActive(false);
                AppBackButtonManager.Instance.RemoveObject(this);
            };
        }
        
        // Opening uses a 0.25 second bounce and closing a faster 0.1 second ease; Play(false) runs
        // each tween backwards.
        foreach (UITweener tween in m_ContentTwList)
        {
            tween.duration = flag ? 0.25f : 0.1f;
            tween.method = flag ? UITweener.Method.BounceIn : UITweener.Method.EaseOut;
            tween.Play(flag);
            tween.Reset();
        }
    }

    public void Toggle()
    {
        Open(!m_IsShow);
    }

    #region Event Handler

    private void OnClickCashBtn()
    {
        if(m_IsShow)
        {
            OpenBuyCashPage();
        }
    }

    public void OpenBuyCashPage()
    {
        // The cash page opens only through this initialization check, which calls back
        // ConfirmOpenBuyCashPage.
        SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(ConfirmOpenBuyCashPage);
    }

    /// <summary>
    /// Returns to the main page and closes the category menu before showing the cash list, then
    /// records the page so the back button knows what to close.
    /// </summary>
    private void ConfirmOpenBuyCashPage()
    {
        MenuMain.instance.onGoToMain();
        Open(false);
        OpenBuyCashPage(true);
		m_ShopPage = eSHOPPAGE.CASH;
    }

    private void OnClickGoldBtn()
    {
        if( m_IsShow&& MenuMain.instance != null) {
            //골드샵.
			MenuMain.instance.OpenBuyGoldPage();
        }
    }

	public void OpenBuyGoldPage()
	{
		MenuMain.instance.onGoToMain();
		Open(false);
		OpenBuyGoldPage(true);
		m_ShopPage = eSHOPPAGE.GOLD;
	}


	private void OnClickMatchBtn()
	{
		if( m_IsShow ){
			OpenBuyMatchPage();
		}
	}

	public void OpenBuyMatchPage()
	{
		MenuMain.instance.onGoToMain();
		Open(false);
		OpenBuyMatchPage(true);
		m_ShopPage = eSHOPPAGE.MATCH;
	}


	/// <summary>
	/// Stamina, BP, inventory and friend purchases open a confirmation box instead of a page, and
	/// the category menu stays open.
	/// </summary>
	private void OnClickSTBtn()
    {
        if(m_IsShow)
        {
			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.ST );
        }
    }

    private void OnClickLPBtn()
    {
        if(m_IsShow)
        {
			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.BP );
        }
    }

    private void OnClickInvenBtn()
    {
        if(m_IsShow)
        {
			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.INVENTORY );
        }
    }

    private void OnClickVipBtn()
    {
        if(m_IsShow)
        {
            // The VIP store is opened by a network request after the menu closes.
            Open(false);
            SingletonBehaviour<NetworkManager>.Instance.ReqVipStoreBuyable();
        }
    }

    private void OnClickFriendBtn()
    {
        if(m_IsShow)
        {
			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.FRIEND );
        }
    }
    #endregion

    /// <summary>
    /// Closes whichever list page m_ShopPage names. With NOTHING set, it does nothing.
    /// </summary>
    public void OnClickBackBtn()
    {
        if( m_ShopPage == eSHOPPAGE.CASH)
        {
            OpenBuyCashPage(false);
        }
        else if (m_ShopPage == eSHOPPAGE.GOLD)
        {
			OpenBuyGoldPage(false);			
        }
	
		else if (m_ShopPage == eSHOPPAGE.MATCH)
		{
			OpenBuyMatchPage(false);			
		}

	}


	/// <summary>
	/// Without bForced, it skips when this object is inactive or the balance display is hidden. A
	/// forced refresh always writes the balance.
	/// </summary>
	public void RefreshLebi(bool bForced = false)
	{
		if (!bForced && gameObject.activeSelf == false)
			return;

		if (bForced || m_LebiBalanceObj.activeSelf)
			UIUtil.SetLebiBalance(m_LebiBalanceObj, m_LebiBalanceValueLabel);
	}

    /// <summary>
    /// Shows or hides the cash page. The current main page is hidden while any shop page is open
    /// and shown again on close.
    /// </summary>
    private void OpenBuyCashPage(bool flag)
    {
        MenuMain.instance.ShowCurPage(!flag);
        if (flag)
        {
			m_BuyCashPageObj.SetActive (true);
			m_RemainTimeObj.SetActive (false);
			// The grid is shared by all three pages, so old items are removed and the scroll panel
			// is reset before filling.
			ClearGrid();
			m_BuyCashPageListPanel.transform.localPosition = m_BuyCashPageListPanelOriginPos;
			m_BuyCashPageListPanel.clipRange = m_BuyCashPageListPanelOriginClipRange;

			IEnumerable<crystal> goods = SingletonBehaviour<DBManager>.Instance.GetPurchaseCashNormalItems();
			foreach (crystal v in goods)
			{
				GameObject cashListItem = GameObject.Instantiate (m_CashListItemPrefab) as GameObject;
				cashListItem.transform.parent = m_BuyCashPageGrid.transform;
				cashListItem.transform.localPosition = Vector3.zero;
				cashListItem.transform.localScale = Vector3.one;
				cashListItem.name = string.Format ("CashListItem{0}", v.crystal_id);
				cashListItem.GetComponent<CashListItem> ().SetData (Singleton<CashPriceManager>.Instance.GetCashPriceInfo (v.crystal_id));
			}
			m_BuyCashPageGrid.cellWidth = C_CASH_WIDTH;
			m_BuyCashPageGrid.Reposition ();

			Vector3 pos = m_BuyCashPageGrid.transform.localPosition;
			// Fixed left offset for the grid after repositioning; the match page uses -469
			// instead.
			pos.x = -455;
			m_BuyCashPageGrid.transform.localPosition = pos;
			m_CashList.setOpen ();
			m_TitleBar.setOpen ();

			SetTitleLabel ("ui_cashshop_chrono_title");
			RefreshLebi (true);

			// Guest players are warned before buying. The second button starts binding the guest
			// account, and the first only closes the box.
			if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest) {
				MsgBoxManager.Instance.MsgBox2Btn_hub.Open (SingletonBehaviour<DBManager>.Instance.GetText ("ui_hub_select_contents_title"),
				                                            SingletonBehaviour<DBManager>.Instance.GetText ("login_guest_purchase"),
				                                            SingletonBehaviour<DBManager>.Instance.GetText ("ui_match_ui_continue"),
				                                            SingletonBehaviour<DBManager>.Instance.GetText ("login_galrarex_hub_title"),							
				                                            () => {},
				                                            () => {
					SingletonBehaviour<NetworkManager>.Instance.HubGuestBind();
				},
				null);
			}

			// The store session started here is ended in the close branch below, so open and close
			// calls should stay paired.
			SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.InAppPlugin.iapStoreStart ();
        }
        else
        {
            m_CashList.setClose();
            m_TitleBar.setClose();

			SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.InAppPlugin.iapStoreEnd ();
        }
    }

	void OpenBuyGoldPage(bool flag)
	{
		MenuMain.instance.ShowCurPage(!flag);
		if (flag)
		{
			m_BuyCashPageObj.SetActive (true);
			m_RemainTimeObj.SetActive (false);
			ClearGrid();
			m_BuyCashPageListPanel.transform.localPosition = m_BuyCashPageListPanelOriginPos;
			m_BuyCashPageListPanel.clipRange = m_BuyCashPageListPanelOriginClipRange;

			// Cleared first so items are built without sale pricing unless a currently running
			// gold sale is found below.
			m_GoldSaleEventEndTime = null;
			EventDate dateInfo = SingletonBehaviour<PlayerAssetManager>.Instance.GetEventDateInfo(eSCHEDULE.GOLDSALE);
			if (dateInfo != null)
			{
				// The full sale length drives the progress bar; for a 2-day sale this is 172800
				// seconds.
				m_GoldSaleEventTotalSec = (uint)(dateInfo.EndTime - dateInfo.StartTime).TotalSeconds;

				System.DateTime nowTime = System.DateTime.Now;
				// Local time shifted by the server offset gives server time for the validity
				// check. The end time is then shifted back to the local clock. With an offset of
				// +60 seconds, a server end of 12:00:00 becomes a local 11:59:00.
				System.DateTime serverTime = nowTime.AddSeconds(SingletonBehaviour<NetworkManager>.Instance.m_ServerTimeSpan.TotalSeconds);
				if (SpecialScheduleItem.IsValidDate(dateInfo.StartTime, dateInfo.EndTime, serverTime))
				{
					m_GoldSaleEventEndTime = dateInfo.EndTime.AddSeconds(-SingletonBehaviour<NetworkManager>.Instance.m_ServerTimeSpan.TotalSeconds);
					m_RemainTimeObj.SetActive(true);
					UpdateGoldSaleEventEndTime();
					// Started by name so the close branch can stop it with StopCoroutine by the
					// same name.
					StartCoroutine("UpdateGoldSaleEventEndTimeRoutine");
				}
			}

			for (int i = 0; i < SingletonBehaviour<DBManager>.Instance.GetPurchaseGoldList().Count; ++i)
			{
				Gold info = SingletonBehaviour<DBManager>.Instance.GetPurchaseGold(i);
				GameObject cashListItem = GameObject.Instantiate (m_GoldListItemPrefab) as GameObject;				
				cashListItem.transform.parent = m_BuyCashPageGrid.transform;
				cashListItem.transform.localPosition = Vector3.zero;
				cashListItem.transform.localScale = Vector3.one;
				cashListItem.name = string.Format ("CashListItem{0}", i);
				cashListItem.GetComponent<GoldListItem> ().SetData (info, m_GoldSaleEventEndTime != null);
			}
			m_BuyCashPageGrid.cellWidth = C_CASH_WIDTH;
			m_BuyCashPageGrid.Reposition ();
			
			Vector3 pos = m_BuyCashPageGrid.transform.localPosition;
			pos.x = -455;
			m_BuyCashPageGrid.transform.localPosition = pos;
			m_CashList.setOpen ();
			m_TitleBar.setOpen ();
			
			SetTitleLabel ("ui_cashshop_gold_buy");			
			m_LebiBalanceObj.SetActive (false);
		}
		else
		{
			StopCoroutine("UpdateGoldSaleEventEndTimeRoutine");
			m_CashList.setClose();
			m_TitleBar.setClose();
		}
	}

	/// <summary>
	/// Refreshes the sale bar and remaining-time text and returns true once the bar reaches 1,
	/// meaning the sale has ended.
	/// </summary>
	bool UpdateGoldSaleEventEndTime()
	{
		UIUtil.SetRemainTime(m_RemainTimeProgressBar, m_GoldSaleEventEndTime.Value, m_GoldSaleEventTotalSec, false);
		m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime(m_GoldSaleEventEndTime.Value, "ui_cashshop_gold_sale_period_d", "ui_cashshop_gold_sale_period_h", "ui_cashshop_gold_sale_period_m");

		if (m_RemainTimeProgressBar.sliderValue >= 1.0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks every fixed step. When the sale ends, it closes the gold page if the list is still
	/// open so no stale sale prices remain, then stops.
	/// </summary>
	IEnumerator UpdateGoldSaleEventEndTimeRoutine()
	{
		while(true)
		{
			yield return new WaitForFixedUpdate();

			if (UpdateGoldSaleEventEndTime())
			{
				if (m_CashList.IsOpen)
				{
					OnClickBackBtn();
				}
				yield break;
			}
		}
	}

    void SetTitleLabel(string strTitle)
    {
        m_LabelTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(strTitle);
    }

#region MatchShop
    /// <summary>
    /// Opens an empty match page and asks the server for the list. Items appear later in
    /// OnRecv_SC_ShopMatch_List, which is registered before sending so the reply is not missed.
    /// </summary>
    void OpenBuyMatchPage(bool flag)
    {
        MenuMain.instance.ShowCurPage(!flag);
        if (flag)
        {
			m_BuyCashPageObj.SetActive (true);
			m_RemainTimeObj.SetActive (false);
			ClearGrid();
			m_BuyCashPageListPanel.transform.localPosition = m_BuyCashPageListPanelOriginPos;
			m_BuyCashPageListPanel.clipRange = m_BuyCashPageListPanelOriginClipRange;


			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver (MSG_COMMAND.SC_SHOP_MATCH_LIST, this);
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg (new CS_ShopMatch_List ());

			m_MatchShopTitleBar.setOpen ();
			m_LabelMatchShopTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_quest_main_title");
        }
        else
        {
            m_CashList.setClose();
			m_MatchShopTitleBar.setClose ();
			// Deregistered on close so a late reply cannot refill a closed page.
			SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver (MSG_COMMAND.SC_SHOP_MATCH_LIST, this);
        }
    }

	/// <summary>
	/// Rebuilds the match list from a reply. Records of fixed size follow one another in the
	/// receive buffer from the given offset. If a record were 40 bytes long with the data starting
	/// at offset 16, item 2 would be read at 16 + 80 = 96.
	/// </summary>
	void OnRecv_SC_ShopMatch_List(SC_ShopMatch_List msg, int attachedInfoStartOffset)
	{
		ClearGrid ();
		m_BuyCashPageListPanel.transform.localPosition = m_BuyCashPageListPanelOriginPos;
		m_BuyCashPageListPanel.clipRange = m_BuyCashPageListPanelOriginClipRange;

		int size = CNetConverter.GetSize<BasicMatchMakret> ();
		for (int i = 0; i < msg.count; ++i) 
		{
			var info = CNetConverter.ByteArrayToObject<BasicMatchMakret>( SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset + (i * size), null );
			GameObject cashListItem = GameObject.Instantiate (m_MatchShopListItemPrefab) as GameObject;
			cashListItem.transform.parent = m_BuyCashPageGrid.transform;
			cashListItem.transform.localPosition = Vector3.zero;
			cashListItem.transform.localScale = Vector3.one;                                                                       
			cashListItem.name = string.Format ("CashListItem{0}", i);
			cashListItem.GetComponent<MatchShopListItem> ().SetData (info);
		}
		//전체갱신
		m_BuyCashPageGrid.cellWidth = C_MATCH_WIDTH;
		m_BuyCashPageGrid.Reposition ();
		Vector3 pos = m_BuyCashPageGrid.transform.localPosition;
		pos.x = -469;
		m_BuyCashPageGrid.transform.localPosition = pos;
		// The match list is shown only after data arrives; the title bar was opened at request
		// time.
		m_CashList.setOpen ();
	}

	/// <summary>
	/// Children are collected first because destroying them while indexing childCount would shift
	/// the indices and skip items. DestroyImmediate removes them at once, so the following
	/// Reposition lays out only the new items.
	/// </summary>
	void ClearGrid()
	{
		List<Transform> tempChildren = new List<Transform>();
		for (int i = 0; i < m_BuyCashPageGrid.transform.childCount; i++)
		{
			tempChildren.Add (m_BuyCashPageGrid.transform.GetChild(i));
		}
		foreach(var v in tempChildren)
		{
			Object.DestroyImmediate (v.gameObject);
		}
	}

	void OnClickMatchShopInfoBtn()
	{
		MsgBoxManager.Instance.MsgBoxNotice.Open (null, "ui_cashshop_quest_info_title", "ui_cashshop_quest_info");
	}
#endregion MatchShop

	/// <summary>
	/// The back button closes only the category menu, not an open shop page.
	/// </summary>
	public void AppBackButtonClick()
	{
		Open( false );
	}

}
