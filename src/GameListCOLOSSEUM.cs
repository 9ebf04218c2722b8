using UnityEngine;

/// <summary>
/// 콜로세움
/// </summary>
public class GameListCOLOSSEUM : GameList
{
	/// <summary>
	/// 전체 스텝.
	/// </summary>
	private enum eSTEP
    {
		COLOSSEUMINFO,
        /// <summary>
        /// 사전 공개 정보.
        /// </summary>
        MATCHINFO,

		/// <summary>
		/// 팀 편성.
		/// </summary>
		TEAMFORMATION

    }

	/// <summary>
	/// 콜로세움 정보 화면
	/// </summary>
	public GameObject	GameListObject;

	/// <summary>
	/// 콜로세움 시즌 보상 팝업.
	/// </summary>
	public GameObject SeasonRewardPopup;

	/// <summary>
	/// 콜로세움 스텝.
	/// </summary>
	private eSTEP	ColosseumStep	= eSTEP.COLOSSEUMINFO;

	/// <summary>
	/// Content Type
	/// </summary>
	protected override eCONTENT ContentType { get { return eCONTENT.COLOSSEUM; } }

	/// <summary>
	/// 콜로세움 정보 응답.
	/// </summary>
	public void OnRecv_SC_ColosseumInfo(SC_ColosseumInfo msg, int attachedInfoStartOffset)
    {
		// 서버 메세지 수신 등록 제거
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_INFO, this);

		// 콜로세움 정보 설정..
		Singleton<ColosseumManager>.Instance.SetColosseumInfo(msg, attachedInfoStartOffset);

		// 정보 화면 갱신.
		if(GameListObject != null)
			GameListObject.GetComponent<GameListColosseumInfo>().ShowColosseumInfo();

		// Each reply from the server resets the step to the info screen, so the back button will
		// leave the arena.
		ColosseumStep	= eSTEP.COLOSSEUMINFO;

		// 백버튼 이벤트 삽입
		if (!AppBackButtonManager.Instance.IsHaveObject(this))
			AppBackButtonManager.Instance.AddObject(this);

		return;
    }

	/// <summary>
	/// 게임리스트를 초기화 한다
	/// </summary>
	public override void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter = false)
	{
		GameListObject.SetActive(true);
		GameListObject.GetComponent<GameListColosseumInfo>().Show();

		// 백버튼 이벤트 삽입
		if (!AppBackButtonManager.Instance.IsHaveObject(this))
			AppBackButtonManager.Instance.AddObject(this);
	}

	/// <summary>
	/// 매치 버튼을 클릭하면 호출되는 함수 이다
	/// </summary>
	public override void ItemClick(MenuMatchListItem ListItem, string _Background = "")
	{
		Background = _Background;

		ShowBattleMatch(null, Background);
	}

	/// <summary>
	/// 메인 뒤로가기 버튼이 눌렸다
	/// </summary>
	public override void MainBackBtnClick()
	{
		// Closing the preview reopens the info screen and asks the server for fresh season info;
		// OnRecv_SC_ColosseumInfo drops its receiver after the first reply, so the receiver is
		// registered again on each request.
		if( SubSceneManager.Instance.GetLoadedSubScene( eSUBSCENE.MATCHINFO ) != null )
		{
			SubSceneManager.Instance.UnloadSubScene( eSUBSCENE.MATCHINFO, true );
			GameListObject.SetActive(true);

			// 서버 응답 처리
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_INFO, this);

			// 서버로 콜로세움 정보 요청.
			var req = new CS_ColosseumInfo();
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);

			// 콘텐츠 변경
			MenuMain.instance.SetGameList(eCONTENT.COLOSSEUM, null, eCHAPTER.NOTHING);

			// 정보 화면을 열어둔다.
			ColosseumStep = eSTEP.COLOSSEUMINFO;
		}
		else if( MenuMain.instance.teamformationView != null )
		{
			// Leaving team setup returns to the preview rather than the info screen.
			MenuMain.instance.teamformationView.setCloseSafe();

			base.gameObject.SetActive(true);

			LoadMainMatchInfo();

			ColosseumStep	= eSTEP.MATCHINFO;
		}
	}

	/// <summary>
	/// 시즌 보상 버튼 클릭
	/// </summary>
	private void SeasonRewardBtnClick()
	{
		SeasonRewardPopup.gameObject.SetActive( true );
	}

	/// <summary>
	/// 뒤로가기 버튼을 누르면 호출된다
	/// </summary>
	private void BackBtnClick()
	{
		GameListObject.GetComponent<GameListColosseumInfo>().UnShow();

		this.gameObject.SetActive(false);

		MenuMain.instance.eGameContent = eCONTENT.NOTHING;

		MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
		MenuMain.instance.gameContents.GetComponent<MenuContents>().init();
		MenuMain.instance.background.GetComponent<MainBackground>().isLock = false;
		MenuMain.instance.leftMenus.GetComponent<MainMenus>().setUp();
		ExcuteContentNothing();

		MenuMain.instance.SetShowParentBackGround( true );
		MenuMain.instance.subContentsMenuBg.SetActive( true );
	}

	/// <summary>
	/// 매치 시작 버튼을 눌렀다
	/// </summary>
	private void StartBtnClick()
	{
		// 상대 조건을 여기서 설정한다

		Match matchData = SingletonBehaviour<DBManager>.Instance.GetGameMatch( Singleton<ColosseumManager>.Instance.Match );

		// colosseumMatch is null when the stored match is not a CMatch, and the stamina check
		// below reads it without a null check.
		CMatch colosseumMatch = matchData as CMatch;

		// The match is refused when the player's Spirit is below match_req_bp; the notice box's
		// callback opens the BP shop.
		if( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit < colosseumMatch.match_req_bp )
		{
			if( MenuMain.instance != null )
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open( MsgBoxShopBP, "ui_arena_start_fail_title", "ui_arena_start_fail" );
			}

			return;
		}

		// 방어측 강화 시스템
		byte[] st;

		// ChampMatch of 0 means the opponent comes from the regular match entry; any other value
		// is looked up as a champion match, with its hero level taken from ChampMatchLv rather
		// than the match data.
		if (Singleton<ColosseumManager>.Instance.ChampMatch == 0)
        {
			// 스킬 강화 수치
			st = new byte[4] { 1, 0, 0, 0 };
            // The default skill levels are 1 for the first slot and 0 for the rest; a positive
            // match_skill_lv replaces all four slots with that level, truncated to a byte.
            if (colosseumMatch != null && colosseumMatch.match_skill_lv > 0)
            {
                for (int i = 0; i < st.Length; ++i)
                {
                    st[i] = (byte)colosseumMatch.match_skill_lv;
                }
            }

			FriendInfo		= new FriendInfo(
																	new InvenCard(0, colosseumMatch.match_hero, (ushort)colosseumMatch.match_hero_lv, 0, 0, 0, 0, 0, 0, 0, 
																										st, null, 0, 0, 0),
																	FriendInfo.FriendState.MAX );
		}
		else
		{
			// matchData is replaced here, so MatchInfo below refers to the champion match and not
			// the regular one.
			matchData		= SingletonBehaviour<DBManager>.Instance.GetGameMatch( Singleton<ColosseumManager>.Instance.ChampMatch );

			RMatch	pMatch	= matchData	as RMatch;

			// 스킬 강화 수치
			st = new byte[4] { 1, 0, 0, 0 };
			if (pMatch != null && pMatch.match_skill_lv > 0)
			{
				for (int i = 0; i < st.Length; ++i)
				{
					st[i] = (byte)pMatch.match_skill_lv;
				}
			}

			// pMatch is null when the champion match is not an RMatch, and it is read here without
			// a null check.
			FriendInfo		= new FriendInfo(
																	new InvenCard(0, pMatch.match_hero, (ushort)Singleton<ColosseumManager>.Instance.ChampMatchLv, 0, 0, 0, 0, 0, 0, 0, 
																										st, null, 0, 0, 0),
																	FriendInfo.FriendState.MAX );
		}

		// 시작 컨텐츠를 기록한다.
		Singleton<MatchManager>.Instance.m_PlayStartContent			= eCONTENT.COLOSSEUM;
		Singleton<MatchManager>.Instance.m_PlayStartChapterType		= eCHAPTER.COLOSSEUM;

		ChapterType		= eCHAPTER.COLOSSEUM;
		// The arena has no chapter, so ChapterInfo is cleared before the match info is shown.
		ChapterInfo		= null;
		MatchInfo			= matchData;

		// LINE PLAY의 아이템 중복 구매 방지 위한 처리
		GameListObject.GetComponent<GameListColosseumInfo>().UnShow();
		GameListObject.SetActive(false);
		LoadMainMatchInfo();

		// The step becomes TEAMFORMATION at once, so the back button takes the MainBackBtnClick
		// path even while the match preview is still loading.
		ColosseumStep	= eSTEP.TEAMFORMATION;
	}

	protected override void LoadMainMatchInfo(UITweener tween = null)
	{
		SubSceneManager.Instance.LoadSubScene( eSUBSCENE.MATCHINFO, base.transform, MainMatchInfoLoadComplete );
	}

	protected override void MainMatchInfoLoadComplete( SubScene SubSceneData )
	{	
		SubScene_MatchInfo	MatchInfoScene	= SubSceneData as SubScene_MatchInfo;

		if( MatchInfoScene != null )
		{
			// MatchInfo must already be set, which StartBtnClick does before loading this
			// sub-scene.
			MatchInfoScene.SetMainMatchInfo( this, null, ContentType, ChapterType, 0, MatchInfo.match_id, Singleton<ColosseumManager>.Instance.EndSeason );
		}

		return;
	}

	// bp상점으로 가는함수 
	private void MsgBoxShopBP()
	{
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.BP);
	}

	protected override void ExcuteContentNothing()
	{
		// Leaving the arena removes this screen from the back button list that SetGameList and the
		// info reply add it to.
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	public void AppBackButtonClick()
	{
		// Both later steps share MainBackBtnClick, which checks for itself whether the preview or
		// team setup is open.
		if (ColosseumStep == eSTEP.COLOSSEUMINFO)
		{
			BackBtnClick();
		}
		else if(ColosseumStep == eSTEP.TEAMFORMATION
				|| ColosseumStep == eSTEP.MATCHINFO )
		{
			MainBackBtnClick();
		}

		// The back button manager's waiting flag is cleared on every path, including when no step
		// matches.
		AppBackButtonManager.Instance.Waiting = false;
	}
}
