/*
 * Drives the PVP screen, which switches between an arena panel and a league bracket panel and
 * fills each from the PVPManager, PVPLeagueManager and PVPArenaManager singletons.
 * SetPVPLeagueInfoScene enters the screen and draws the panel that matches PVPManager.PVPType. The
 * radio checkboxes flip PVPType and ask PVPManager to resend info; the arena reply reaches
 * OnRecv_SC_ArenaInfo, which redraws the arena panel. Rank, reset and info requests register this
 * object for the reply command, send the request, and deregister inside the matching handler. A
 * league reset runs as a chain: the reset request, a promotion or demotion notice, then a fresh
 * galaxy info request whose reply redraws the league panel.
 */
using UnityEngine;
using System.Collections;

public class GameListLEAGUEInfo : MonoBehaviour
{
	private const int c_nMaxFloor = 3;
	public Transform ParentPVPArena;
	public Transform ParentPVPLeague;
	public Transform ParentTitleBar;
	public Transform ParentTopInfo;
	public Transform ParentLeagueInfo;
	public Transform ParentLeaguePopup;
	public Transform ParentMatchList;

	public GameObject PrefabRewardPopup;
	public GameObject PrefabAwayWinPopup;
	public GameObject PrefabRankingPopup;
	public GameObject PrefabRewardInfoPopup;
	public GameObject PrefabGlobeShopPopup;

	public Transform ParentArenaPopup;
	public GameObject PrefabArenaVictoriesPopup;

	public UICheckbox BtnRadioArena = null;
	public UICheckbox BtnRadioLeague = null;

	public CPVPArenaUserInfo PVPArenaUserInfo;
	public CPVPArenaItem[] PVPArenaItemList;

	public TweenAlphaGroup BtnPrevSeasonRewardTw;

	/// <summary>
	/// Set from the argument of SetPVPLeagueInfoScene.
	/// </summary>
	private MonoBehaviour ParentMono;
	/// <summary>
	/// Popup instances already handed to the popup queue; while non-null, UpdatePVPLeagueInfo does
	/// not create a second one on a later redraw.
	/// </summary>
	private GameObject LeagueRewardPopupObject = null;
	private GameObject AwayWinRewardPopupObject = null;

	/// <summary>
	/// Hides the main menu's buff item list while this screen is active, and OnDisable shows it
	/// again. Both do nothing when MenuMain.instance is null.
	/// </summary>
	private void OnEnable()
	{
		if (MenuMain.instance != null)
		{
			MenuMain.instance.BuffItemListObject.gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (MenuMain.instance != null)
		{
			MenuMain.instance.BuffItemListObject.gameObject.SetActive(true);
		}
	}

	public void Show()
	{

	}

	public void UnShow()
	{

	}

	/// <summary>
	/// Hooks both radio checkboxes and registers for season reward replies once for the life of
	/// this object. OnRecv_SC_GalaxySeasonReward keeps that registration, so it handles every later
	/// reward reply.
	/// </summary>
	void Awake()
	{
		BtnRadioArena.onStateChange = ArenaRadioStateChange;
		BtnRadioLeague.onStateChange = LeagueRadioStateChange;

		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_SEASON_REWARD, this);
	}
	
	/// <summary>
	/// Slides the main top bar out, hides the main page and right arrow, and slides the title bar
	/// in. It then draws the arena or league panel to match PVPType; any other type draws neither.
	/// ParentMono is stored only after the panel is drawn.
	/// </summary>
	public void SetPVPLeagueInfoScene(MonoBehaviour _ParentMono)
	{
		MenuMain.instance.MainTopUserInfo.GetComponent<TweenPosition>().Play(false);
		MenuMain.instance.pageObj.GetComponent<MainPage>().SetShow(false);
		MenuMain.instance.rightArrow.SetActive(false);
		this.ParentTitleBar.GetComponent<TweenPosition>().Play(true);
		if (Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.ARENA)
		{
			UpdatePVPArenaInfo();
		}
		else if (Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.LEAGUE)
		{
			UpdatePVPLeagueInfo();
		}
		ParentMono = _ParentMono;
	}

	/// <summary>
	/// Redraws the whole league panel. The reward and away-win popups are created only when the
	/// manager flags them and no instance exists yet. ProcNextPopup then lets the popup queue show
	/// its next entry. The scroll position is set one frame later by UpdateScrollPos, and
	/// m_PlayStartChapterId is reset to 0 on every redraw.
	/// </summary>
	public void UpdatePVPLeagueInfo()
	{
		this.ParentPVPArena.gameObject.SetActive(false);
		this.ParentPVPLeague.gameObject.SetActive(true);

		BtnRadioArena.isChecked = false;
		BtnRadioLeague.isChecked = true;

		SetLeagueInfo();
		SetMatchList();
		SetTopInfo();
		SetRewardStateType();

		if (Singleton<PVPLeagueManager>.Instance.LeagueComplete && LeagueRewardPopupObject == null)
		{
			AddLeagueRewardPopup();
		}

		if (Singleton<PVPLeagueManager>.Instance.AwayReward && AwayWinRewardPopupObject == null)
		{
			AddAwayWinPopup();
		}

		Singleton<CPVPPopListManager>.Instance.ProcNextPopup();
		StartCoroutine(UpdateScrollPos());
		Singleton<MatchManager>.Instance.m_PlayStartChapterId = 0;
	}

	private void SetRewardStateType()
	{
		// In pre-season with the previous season reward still unclaimed, the button's alpha tween
		// is played and then reset. Otherwise the tween is disabled and alpha is pinned at 1, so
		// the button is drawn fully opaque.
		if (Singleton<PVPLeagueManager>.Instance.IsPreSeason && !Singleton<PVPLeagueManager>.Instance.IsPrevSeasonReward)
		{
			BtnPrevSeasonRewardTw.Play(true);
			BtnPrevSeasonRewardTw.Reset();
		}
		else
		{
			BtnPrevSeasonRewardTw.enabled = false;
			BtnPrevSeasonRewardTw.alpha = 1f;
		}
	}

	private void SetLeagueInfo()
	{
		SetBackGroundLayer();

		// Score choice: a completed league uses the live PVPScore. Otherwise, if the stage and
		// score saved on entry are both set (not -1), the entry score is used. If neither holds,
		// the live score is used. Example: not complete, PrevEnterStage 2, PrevEnterScore 1200,
		// PVPScore 1500 gives 1200, so the league held on entry is shown. SetTopInfo repeats this
		// choice; change both together or the header and the panel will show different leagues.
		int nPoint = 0;
		if(Singleton<PVPLeagueManager>.Instance.LeagueComplete)
		{
			nPoint = Singleton<PVPManager>.Instance.PVPScore;
		}
		else if(Singleton<PVPLeagueManager>.Instance.PrevEnterStage != -1 && Singleton<PVPLeagueManager>.Instance.PrevEnterScore != -1)
		{
			nPoint = (int)Singleton<PVPLeagueManager>.Instance.PrevEnterScore;
		}
		else
		{
			nPoint = Singleton<PVPManager>.Instance.PVPScore;
		}
		ePVPLEAGUE league = Singleton<PVPManager>.Instance.GetLeague(nPoint);
		UILabel LabelLeague = ParentLeagueInfo.Find("LabelLeague").GetComponent<UILabel>();
		LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName(nPoint);

		UILabel LabelStage = ParentLeagueInfo.Find("LabelStage").GetComponent<UILabel>();
		LabelStage.text = Singleton<PVPManager>.Instance.GetStageName(Singleton<PVPLeagueManager>.Instance.NowStage);

		UISprite SprLeague = ParentLeagueInfo.Find("SprLeague").GetComponent<UISprite>();
		SprLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(league);

		// The reset and start groups never show together: LeagueEnd shows the reset group,
		// otherwise the start group is shown and the battle slots are filled.
		Transform GroupReset = ParentLeagueInfo.Find("GroupReset");
		Transform GroupStart = ParentLeagueInfo.Find("GroupStart");


		GroupReset.gameObject.SetActive(Singleton<PVPLeagueManager>.Instance.LeagueEnd);
		GroupStart.gameObject.SetActive(!Singleton<PVPLeagueManager>.Instance.LeagueEnd);

		if (!Singleton<PVPLeagueManager>.Instance.LeagueEnd)
		{
			SetBattleInfo();
		}
	}

	private void SetMatchList()
	{
		// The step values 16, 8, 4 and 2 go to GetSlotInfoByStep for each bracket group.
		// Connecting lines are drawn only for the 16, 8 and 4 groups.
		SetMatchItemChild(ParentMatchList.Find("Group16"), 16, 2);
		SetMatchItemChild(ParentMatchList.Find("Group8"), 8, 4);
		SetMatchItemChild(ParentMatchList.Find("Group4"), 4, 8);
		SetMatchItemChild(ParentMatchList.Find("Group2"), 2, 16);
		SetMatchLineChild(ParentMatchList.Find("GroupLine16"), 16, 2);
		SetMatchLineChild(ParentMatchList.Find("GroupLine8"), 8, 4);
		SetMatchLineChild(ParentMatchList.Find("GroupLine4"), 4, 8);
	}

	private void SetTopInfo()
	{
		ParentTopInfo.gameObject.SetActive(true);
		int nPoint = 0;
		if(Singleton<PVPLeagueManager>.Instance.LeagueComplete)
		{
			nPoint = Singleton<PVPManager>.Instance.PVPScore;
		}
		else if(Singleton<PVPLeagueManager>.Instance.PrevEnterStage != -1 && Singleton<PVPLeagueManager>.Instance.PrevEnterScore != -1)
		{
			nPoint = (int)Singleton<PVPLeagueManager>.Instance.PrevEnterScore;
		}
		else
		{
			nPoint = Singleton<PVPManager>.Instance.PVPScore;
		}

		UILabel LabelLeague = ParentTopInfo.Find("LabelLeague").GetComponent<UILabel>();
		LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName(nPoint);

		UILabel LabelPoint = ParentTopInfo.Find("LabelPoint").GetComponent<UILabel>();
		LabelPoint.text = nPoint.ToString();
	}

	private void SetBackGroundLayer()
	{
		UISprite BackgroundLayer = ParentLeagueInfo.Find("BackgroundLayer").GetComponent<UISprite>();
		// Stages up to 4 use the default background sprite; stage 5 and above use the blue one.
		BackgroundLayer.spriteName = Singleton<PVPLeagueManager>.Instance.NowStage <= 4 ? "results_layerPopupBg" : "results_layerPopupBg_blue";
	}

	private void SetBattleInfo()
	{
		Transform group = ParentLeagueInfo.Find("GroupStart");
		Transform BattleInfo = group.Find("BattleInfo");
		// The left side shows the user's own slot and the right side shows the current match
		// target.
		GalaxySlot MyInfo = Singleton<PVPLeagueManager>.Instance.GetUserSlotInfo();
		GalaxySlot TargetInfo = Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo();

		SetBattleInfoChild(BattleInfo.Find("LeftInfo"), MyInfo);
		SetBattleInfoChild(BattleInfo.Find("RightInfo"), TargetInfo);
	}

	private void SetBattleInfoChild(Transform Parent, GalaxySlot SlotInfo)
	{
		UILabel LabelName = Parent.Find("LabelName").GetComponent<UILabel>();
		LabelName.text = Util.GetStringTrimNull(SlotInfo.nickname);

		UISprite SprThumb = Parent.Find("SprThumb").GetComponent<UISprite>();
		Character baseChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(SlotInfo.card_id);
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumb, baseChar, (int)SlotInfo.special_enchant_lv);
		
		UISprite SprTeamCapacity = Parent.Find("SprTeamCapacity").GetComponent<UISprite>();

		// For the user's own slot, team capacity is recomputed from local formation 5 rather than
		// taken from the slot, so it reflects the current team. Every other player shows the
		// ability stored in their slot.
		if (SlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
		{
			int ability = Singleton<TeamFormationManager>.Instance.GetFormation(5).CalcTeamCapacity();
			Singleton<ResourceManager>.Instance.SetSprTeamCapacity(SprTeamCapacity, ability);
		}
		else
		{
			Singleton<ResourceManager>.Instance.SetSprTeamCapacity(SprTeamCapacity, SlotInfo.ability);
		}
	}

	private void SetMatchItemChild(Transform Parent, int nStep, int nGroup)
	{
		// Child i must be named MatchList{i}, and each child gets the slot pair at index i*2,
		// positions 0 and 1. Example: step 8 with i = 3 reads index 6, positions 0 and 1.
		for (int i = 0; i < Parent.childCount; i++)
		{
			CPVPMatchItem Item = Parent.Find(string.Format("MatchList{0}", i)).Find("PVPMatchItem").GetComponent<CPVPMatchItem>();
			GalaxySlot FirstSlot = Singleton<PVPLeagueManager>.Instance.GetSlotInfoByStep(nStep, i * 2, 0);
			GalaxySlot SecondSlot = Singleton<PVPLeagueManager>.Instance.GetSlotInfoByStep(nStep, i * 2, 1);
			Item.SetPVPMatchItem(FirstSlot, SecondSlot);
		}
	}

	private void SetMatchLineChild(Transform Parent, int nStep, int nGroup)
	{
		for (int i = 0; i < Parent.childCount; i++)
		{
			// A line holder contains one of five line variants, tried in this order: final, long
			// left, long right, left, right. The first one found gets the same slot pair that the
			// match item at the same index received.
			Transform findLine = Parent.Find(string.Format("MatchListLine{0}", i)).Find("PVPLineFinal");
			if (findLine == null)
			{
				findLine = Parent.Find(string.Format("MatchListLine{0}", i)).Find("PVPLongLineLeft");
			}

			if (findLine == null)
			{
				findLine = Parent.Find(string.Format("MatchListLine{0}", i)).Find("PVPLongLineRight");
			}

			if (findLine == null)
			{
				findLine = Parent.Find(string.Format("MatchListLine{0}", i)).Find("PVPLineLeft");
			}

			if (findLine == null)
			{
				findLine = Parent.Find(string.Format("MatchListLine{0}", i)).Find("PVPLineRight");
			}

			CPVPLine Line = findLine.GetComponent<CPVPLine>();

			GalaxySlot FirstSlot = Singleton<PVPLeagueManager>.Instance.GetSlotInfoByStep(nStep, i * 2, 0);
			GalaxySlot SecondSlot = Singleton<PVPLeagueManager>.Instance.GetSlotInfoByStep(nStep, i * 2, 1);
			Line.SetPVPMatchLine(FirstSlot, SecondSlot);
		}
	}

	public void AddLeagueRewardPopup()
	{
		// Any existing reward popup is destroyed immediately before a new one replaces it.
		if (LeagueRewardPopupObject != null)
		{
			DestroyImmediate(LeagueRewardPopupObject);
		}

		LeagueRewardPopupObject = Instantiate(PrefabRewardPopup) as GameObject;
		LeagueRewardPopupObject.transform.parent = ParentLeaguePopup;
		LeagueRewardPopupObject.transform.localScale = Vector3.one;
		// The reward popup is placed at z -6 and the away-win popup at z -3, which fixes their
		// depth order. Each starts inactive because the popup queue decides when it appears.
		LeagueRewardPopupObject.transform.localPosition = Vector3.back * 6f;
		LeagueRewardPopupObject.gameObject.SetActive(false);

		Singleton<CPVPPopListManager>.Instance.AddPopup(LeagueRewardPopupObject.GetComponent<CPVPRewardPopup>());
	}

	public void AddAwayWinPopup()
	{
		if (AwayWinRewardPopupObject != null)
		{
			DestroyImmediate(AwayWinRewardPopupObject);
		}

		AwayWinRewardPopupObject = Instantiate(PrefabAwayWinPopup) as GameObject;
		AwayWinRewardPopupObject.transform.parent = ParentLeaguePopup;
		AwayWinRewardPopupObject.transform.localScale = Vector3.one;
		AwayWinRewardPopupObject.transform.localPosition = Vector3.back * 3f;
		AwayWinRewardPopupObject.gameObject.SetActive(false);

		Singleton<CPVPPopListManager>.Instance.AddPopup(AwayWinRewardPopupObject.GetComponent<CPVPAwayWinPopup>());
	}

	private void ShowPVPRankingBtnClick()
	{
		// Requests page 1 of ranking type 0. The ranking popup is built only when the reply
		// reaches OnRecv_SC_GalaxyRank.
		CS_GalaxyRank msgGalaxyRank = new CS_GalaxyRank();
		msgGalaxyRank.page = 1;
		msgGalaxyRank.type = 0;
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msgGalaxyRank);
	}
	
	private void OnRecv_SC_GalaxyRank(SC_GalaxyRank msg, int attachedInfoStartOffset)
	{
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);

		// The page is stored in PVPLeagueManager before the popup is created and reads it through
		// SetPVPRank.
		Singleton<PVPLeagueManager>.Instance.SetCurrentPageRank(msg);

		GameObject PopupItem = Instantiate(PrefabRankingPopup) as GameObject;
		PopupItem.transform.parent = ParentLeaguePopup;
		PopupItem.transform.localScale = Vector3.one;
		PopupItem.transform.localPosition = Vector3.zero;
		PopupItem.GetComponent<CPVPRankingPopup>().SetPVPRank(msg.current_page, msg.max_page, msg.type);
	}

	private void ShowRewardBtnClick()
	{
		GameObject PopupItem = Instantiate(PrefabRewardInfoPopup) as GameObject;
		PopupItem.transform.parent = ParentLeaguePopup;
		PopupItem.transform.localScale = Vector3.one;
		PopupItem.transform.localPosition = Vector3.zero;
	} 
	
	private void BattleStartBtnClick()
	{
		// With zero globes, the globe shop popup opens instead of a match, and this object becomes
		// its network receiver.
		if( SingletonBehaviour<PlayerAssetManager>.Instance.Globe == 0 )
		{
			GameObject GlobeShopPopup = Instantiate(PrefabGlobeShopPopup) as GameObject;
			GlobeShopPopup.transform.parent = ParentLeaguePopup;
			GlobeShopPopup.transform.localScale = Vector3.one;
			GlobeShopPopup.transform.localPosition = Vector3.back * 10;
			GlobeShopPopup.GetComponent<CPVPGlobeShopPopup>().NetworkReceiver = this;
		}
		else
		{
			// Sets the play context to a PVP league match. The match target reply goes to the
			// GameListLEAGUE component under the game list, not to this object.
			Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.PVP;
			Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.LEAGUE;

			GalaxySlot MatchTarget = Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo();
			CS_GalaxyMatchTarget msg = new CS_GalaxyMatchTarget();
			msg.target_sid = MatchTarget.sid;

			GameListLEAGUE ListLEAGUE = MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()).GetComponent<GameListLEAGUE>();
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_MATCH_TARGET, ListLEAGUE);
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
		}
	}

	public void BattleResetBtnClick()
	{
		// Both branches open the same confirm box, which calls ActionResetOK. Only the body text
		// differs: the free wording when RemainResetTime is 0, the paid wording otherwise.
		if( Singleton<PVPLeagueManager>.Instance.RemainResetTime == 0 )
		{
			MsgBoxManager.Instance.MsgBox2Btn.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_main_title"), SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_reset_popup_free"),
								SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_confirm"), SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel"), ActionResetOK, null, null);
		}
		else
		{
			MsgBoxManager.Instance.MsgBox2Btn.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_main_title"), SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_reset_popup_pay"),
								SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_confirm"), SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel"), ActionResetOK, null, null);
		}
	}

	private void ActionResetOK()
	{
		CS_GalaxyLeagueReset msg = new CS_GalaxyLeagueReset();
		// is_pay follows the dialog's rule and re-reads RemainResetTime at confirm time: 0 when it
		// is 0, otherwise 1.
		msg.is_pay = (byte)(Singleton<PVPLeagueManager>.Instance.RemainResetTime == 0 ? 0 : 1);

		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_LEAGUE_RESET, this);
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
	}

	private void OnRecv_SC_GalaxyLeagueReset(SC_GalaxyLeagueReset msg)
	{
		Debug.Log("NetworkManaer SC_GalaxyLeagueReset");

		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_LEAGUE_RESET, this);

		Singleton<PVPLeagueManager>.Instance.RemainResetTime = msg.remain_reset_time;

		// The league after the reset is derived from the current PVPScore and compared with the
		// league saved on entry. A higher enum value shows the promotion notice, a lower one shows
		// the demotion notice, and an equal value shows nothing. Example: PrevEnterLeague 2 and
		// new league 3 gives the promotion text, filled with both league names.
		int nLeagueAfter = (int)Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore);
		if (Singleton<PVPLeagueManager>.Instance.PrevEnterLeague != nLeagueAfter)
		{
			if (nLeagueAfter > Singleton<PVPLeagueManager>.Instance.PrevEnterLeague)
			{
				string strTemp = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_promotion"), 
										Singleton<PVPManager>.Instance.GetLeagueNameByLeague(Singleton<PVPLeagueManager>.Instance.PrevEnterLeague),
										Singleton<PVPManager>.Instance.GetLeagueNameByLeague(nLeagueAfter));

				MsgBoxManager.Instance.MsgBoxNotice.OpenByFullStrDesc(OkPVPLeagueUp, "ui_pvp_promotion_title", strTemp);

			}
			else
			{
				string strTemp = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_demotion"), 
										Singleton<PVPManager>.Instance.GetLeagueNameByLeague(Singleton<PVPLeagueManager>.Instance.PrevEnterLeague),
										Singleton<PVPManager>.Instance.GetLeagueNameByLeague(nLeagueAfter));

				MsgBoxManager.Instance.MsgBoxNotice.OpenByFullStrDesc(OkPVPLeagueDown, "ui_pvp_demotion_title", strTemp);
			}
		}

		// Setting the entry stage and score to -1 makes SetLeagueInfo and SetTopInfo fall back to
		// the live PVPScore. The new league is then passed to SaveLeague.
		Singleton<PVPLeagueManager>.Instance.PrevEnterScore = -1;
		Singleton<PVPLeagueManager>.Instance.PrevEnterStage = -1;
		Singleton<PVPLeagueManager>.Instance.SaveLeague(nLeagueAfter);

		// 게임리스트 업데이트
		CS_GalaxyInfo msgInfo = new CS_GalaxyInfo();
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, this);
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msgInfo);
	}

	private void OkPVPLeagueUp()
	{
		
	}

	private void OkPVPLeagueDown()
	{
		
	}

	/// <summary>
	/// This is the last step of the reset chain. It stores the fresh league state and then redraws
	/// the whole league panel, which can queue new reward popups.
	/// </summary>
	private void OnRecv_SC_GalaxyInfo(SC_GalaxyInfo msg)
	{
		Debug.Log("NetworkManaer SC_GalaxyInfo");

		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, this);

		Singleton<PVPLeagueManager>.Instance.SetPVPLeagueInfo(msg);
		UpdatePVPLeagueInfo();
	}

	private void OnRecv_SC_ShopGlobe(SC_ShopGlobe msg)
	{
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_SHOP_GLOBE, this);

		// Results 0, 1 and 2 each open their own notice text; any other result shows nothing.
		if( msg.result == 0 )
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_battleball_charge_start", "ui_pvp_battleball_complete");
		}
		else if( msg.result == 1 )
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_battleball_charge_start", "ui_pvp_battleball_existence_error");
		}
		else if( msg.result == 2 )
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_battleball_charge_start", "ui_cashshop_gold_fail");
		}
	}

	IEnumerator UpdateScrollPos()
	{
		// Waits one frame so the panel laid out by the redraw exists before scrolling. The drag
		// amount is then applied twice, first with the last argument false and then true.
		yield return null;

		UIDraggablePanel MatchListDragPanel = ParentMatchList.GetComponent<UIDraggablePanel>();
		MatchListDragPanel.SetDragAmount(0, GetUserGroupPos(), false);
		MatchListDragPanel.SetDragAmount(0, GetUserGroupPos(), true);
	}

	float GetUserGroupPos()
	{
		// The vertical drag position is the user's floor times 0.166666667, mirrored to 1 minus
		// that value when the user's slot index is above 7. Example: floor 2 with slot 3 gives
		// 0.333; floor 2 with slot 10 gives 0.667.
		float floorPercent = 0.166666667f;

		float groupFloor = floorPercent * Singleton<PVPLeagueManager>.Instance.NowLeagueFloor;
		if (Singleton<PVPLeagueManager>.Instance.GetUserSlotIndex() > 7)
		{
			groupFloor = 1 - groupFloor;
		}
		
		return groupFloor;
	}

	/// <summary>
	/// Leaves the PVP screen. It unloads the sub scene, restores the main menu pieces that
	/// SetPVPLeagueInfoScene hid or moved, removes this object from the back button list, clears
	/// the play start context, and reinitializes both PVP managers.
	/// </summary>
	public void BackBtnClick()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PVP, true);

		MenuMain.instance.eGameContent = eCONTENT.NOTHING;
		MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
		MenuMain.instance.SetShowParentBackGround(true);
		MenuMain.instance.subContentsMenuBg.SetActive(true);
		MenuMain.instance.gameContents.GetComponent<MenuContents>().init();
		MenuMain.instance.background.GetComponent<MainBackground>().isLock = false;
		MenuMain.instance.leftMenus.GetComponent<MainMenus>().setUp();
		MenuMain.instance.rightArrow.SetActive(true);
		MenuMain.instance.MainTopUserInfo.GetComponent<TweenPosition>().Play(true);
		MenuMain.instance.pageObj.GetComponent<MainPage>().SetShow(true);
		AppBackButtonManager.Instance.RemoveObject(this);

		Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.NOTHING;
		Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.NOTHING;
		Singleton<PVPLeagueManager>.Instance.Initialize();
		Singleton<PVPArenaManager>.Instance.Initialize();
	}

	//----------------------------- Arena ----------------------------------------

	void ArenaRadioStateChange(bool state)
	{
		// Acts only when the box becomes checked and the type actually differs. A redraw that sets
		// isChecked to match the current type therefore sends no new info request.
		if(state && Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.LEAGUE)
		{
			Singleton<PVPManager>.Instance.PVPType = ePVPTYPE.ARENA;
			Singleton<PVPManager>.Instance.SendPVPInfoMsg(this);
		}
	}

	void LeagueRadioStateChange(bool state)
	{
		if (state && Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.ARENA)
		{
			Singleton<PVPManager>.Instance.PVPType = ePVPTYPE.LEAGUE;
			Singleton<PVPManager>.Instance.SendPVPInfoMsg(this);
		}
	}
	
	void OnRecv_SC_ArenaInfo(SC_ArenaInfo msg, int attachedInfoStartOffset)
	{
		Debug.Log("NetworkManaer SC_ArenaInfo");

		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ARENA_INFO, this);

		// The attached info offset is passed on to PVPArenaManager, which fills the
		// ArenaPlayerList used by SetPVPArenaItemList.
		Singleton<PVPArenaManager>.Instance.SetPVPArenaInfo(msg, attachedInfoStartOffset);
		UpdatePVPArenaInfo();
	}

	public void UpdatePVPArenaInfo()
	{
		this.ParentPVPArena.gameObject.SetActive(true);
		this.ParentPVPLeague.gameObject.SetActive(false);
		// The top info header belongs to the league view, so it is hidden here along with the
		// league panel.
		this.ParentTopInfo.gameObject.SetActive(false);

		BtnRadioArena.isChecked = true;
		BtnRadioLeague.isChecked = false;

		PVPArenaUserInfo.SetPVPArenaUserInfo();
		SetPVPArenaItemList();
	}

	void SetPVPArenaItemList()
	{
		GameListLEAGUE ListLEAGUE = MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()).GetComponent<GameListLEAGUE>();
		// Item i takes the player at index i of ArenaPlayerList, so that list must hold at least
		// PVPArenaItemList.Length entries.
		for (int i = 0; i < PVPArenaItemList.Length; ++i)
		{
			CPVPArenaItem ArenaItem = PVPArenaItemList[i];
			ArenaItem.SetArenaItem(Singleton<PVPArenaManager>.Instance.ArenaPlayerList[i], this, ListLEAGUE);
		}
	}

	void ArenaRefreshBtnClick()
	{
		MsgBoxManager.Instance.MsgBoxYN.Open(OkArenaRefresh, "ui_pvp_arena_title", "ui_pvp_arena_list_refresh_word");
	}

	void OkArenaRefresh()
	{
		// Registers for the refresh reply only after the player confirms the dialog.
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ARENA_REFRESH, this);

		CS_ArenaRefresh msg = new CS_ArenaRefresh();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
	}

	public void OnRecv_SC_ArenaRefresh(SC_ArenaRefresh msg)
	{
		// Error code 1 opens a notice; any other code shows nothing here.
		if (msg.error_code == 1)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_arena_title", "ui_battleresult_love_error");
		}
	}

	void VictoriesInfoBtnClick()
	{
		GameObject PopupItem = Instantiate(PrefabArenaVictoriesPopup) as GameObject;
		PopupItem.transform.parent = ParentArenaPopup;
		PopupItem.transform.localScale = Vector3.one;
		PopupItem.transform.localPosition = Vector3.back * 10;
	}
	
	//----------------------Season Reward-------------------------//
	void OnRecv_SC_GalaxySeasonReward(SC_GalaxySeasonReward msg)
	{
		// On ERR_NONE, the previous season reward is marked claimed and SetRewardStateType runs
		// again, which stops the button tween and pins it opaque. Any other code leaves the button
		// unchanged.
		if(msg.error_code == (int)TOWER_ERROR.ERR_NONE)
		{
			Singleton<PVPLeagueManager>.Instance.IsPrevSeasonReward = true;
			SetRewardStateType();
		}
	}
}
