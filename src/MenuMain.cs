/*
 * MenuMain is the main-scene controller: a singleton MonoBehaviour that holds the main UI pieces
 * and switches among three pages, BATTLE, MAIN and MANAGE, tracked in CurPage. On entry, Awake
 * chooses between resuming the tutorial, asking about it, and showing a purchase or notice popup.
 * Start then picks the first page, switching to BATTLE when MatchManager asks for a direct battle
 * entry. Page changes close the old page with closeMenu and bring up the new one with movePage,
 * either directly or through MainBackground; both read CurPage, so it must be updated between the
 * two calls. Side panels are loaded as sub scenes under MainSceneRootTrans while their property is
 * null, or reopened otherwise, with ShowCurPage(false) taking the current page down behind them.
 */
using UnityEngine;

using System;

using System.Linq;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other scripts reach this object through the static instance, which is set in Awake and cleared
/// in OnDestroy. It is therefore null before this scene's Awake and after the object is destroyed.
/// </summary>
public class MenuMain : MonoBehaviour
{
    #region public var
    // sington object
    public static MenuMain instance;

    /// <summary>
    /// Passed as the parent transform to every SubSceneManager.LoadSubScene call in this class. The
    /// card-manage load also passes its GameObject as a separate argument.
    /// </summary>
    public Transform        MainSceneRootTrans;         // 메인씬 최상위 칸 => 서브씬 로드정보에 들어감.

    /// <summary>
    /// Used only as the parent for the card-manage sub scene that OnClickCardMangeEnchant loads.
    /// </summary>
    public Transform        AnchorTrans;                // 메인 UI 칸

    /// <summary>
    /// Toggled by SetShowParentBackGround; onGoToMain switches it back on when it returns to the
    /// main page.
    /// </summary>
    public Transform        ParentBackGround;           //대상 오브젝트
    /// <summary>
    /// Needs a TweenPosition component. Awake enables the tween, and ShowCurPage plays it forwards
    /// or backwards to slide the bar.
    /// </summary>
    public GameObject       MainTopUserInfo;            // 유저 정보란

    /// <summary>
    /// Needs a MainBackground component. Its isLock flag blocks the arrow handlers, and its setPage
    /// and OnAfterChangePage calls drive most page switches.
    /// </summary>
    public GameObject       background;                 // 메인 배경
    /// <summary>
    /// Needs a MainPage component; movePage passes it the page as an int.
    /// </summary>
    public GameObject       pageObj;                    // 메인 Page 변경

    /// <summary>
    /// Active only while MAIN is the current page: closeMenu(MAIN) hides it and movePage(MAIN)
    /// shows it.
    /// </summary>
    public GameObject       MainPageCtrls;

    public GameObject       MenuRootObj;

    /// <summary>
    /// Each of the three rows carries a MainMenus component. Left goes with BATTLE, center with
    /// MAIN and right with MANAGE: movePage calls setUp on the row for the new page and closeMenu
    /// calls setDown on the row for the old one.
    /// </summary>
    public GameObject       leftMenus;                  // 왼쪽 배경줄
    public GameObject       centerMenus;                // 중앙 배경줄
    public GameObject       rightMenus;                 // 오른쪽 배경줄

    /// <summary>
    /// Closed by SetPopupMenuUnShow and toggled by OnClickCardManage.
    /// </summary>
    public CardManageSubMenu CardManageSubMenu;          // 카드 관리 서브 메뉴
    /// <summary>
    /// Closed on every closeMenu and by SetPopupMenuUnShow unless that is told to leave the shop
    /// open. It also opens the cash and gold purchase pages.
    /// </summary>
    public ShopSubMenu ShopSubMenu;                      // 숍 서브 메뉴

    /// <summary>
    /// Both arrows carry MainArrowIcon. movePage stops the left arrow on BATTLE and the right arrow
    /// on MANAGE, which matches the clamps in the arrow click handlers.
    /// </summary>
    public GameObject       leftArrow;                  // 왼쪽 화살표
    public GameObject       rightArrow;                 // 오른쪽 화살표

    /// <summary>
    /// Shown while a league or quest open effect plays, and hidden again in EndLeagueOpenEffect.
    /// </summary>
    public GameObject       ScreenCover;                // 스크린 터치 방지

    /// <summary>
    /// Hidden in OnEnable while a tutorial instance exists. Start sets IsForbidAppearMotion on its
    /// MenuCharacter when the first page is not MAIN.
    /// </summary>
    public GameObject       centerMenuCharacter;        // 캐릭터 중앙 상단에 배경

    /// <summary>
    /// Needs MenuContents: init runs when BATTLE is entered, and setClose runs whenever a specific
    /// content list is opened directly.
    /// </summary>
    public GameObject       gameContents;               // 게임 컨텐츠별 이동
    /// <summary>
    /// Opened by SetGameList for every content except PVP; closeMenu(BATTLE) and CloseBattleState
    /// close it.
    /// </summary>
    public GameObject       subContentsMenuBg;          // 메인화면 가게헤더 백그라운드

    /// <summary>
    /// Opened by SetGameList except for COLOSSEUM and PVP, and closed along with the content
    /// background.
    /// </summary>
    public GameObject       eventBanner;                // 배너

    /// <summary>
    /// Its children are looked up by name: one per eCONTENT value, plus "PVP" and "GameListInfo".
    /// Renaming a child breaks those lookups. The object itself carries a MenuGameList component.
    /// </summary>
    public GameObject       gameList;                   // 게임 화면별 리스트

    public GameObject       CheatEnableButton;          // 치트 버튼 Enable 시키는 버튼

    /// <summary>
    /// ShowOptionInfoPopup activates OptionPopup.m_Parent before asking it to show.
    /// </summary>
    public OptionInfoPopup  OptionPopup;                // OptionPopup

    public GameObject       GameChapterListItem;
    public GameObject       GameMatchListItem;
    public GameObject       FriendListItem;
    public GameObject       AllStarRoomListItem;

    /// <summary>
    /// Refreshed on entering MAIN outside the tutorial, and stopped when MAIN is closed.
    /// </summary>
    public NoticeBubble NoticeBubble;

    /// <summary>
    /// ShowMatchRankingPopup activates it first, then passes the chapter.
    /// </summary>
    public MatchRankingPopup m_MatchRankingPopup;

    /// <summary>
    /// Opened on entering MAIN (not from Start) and from its button. The two paths pass different
    /// flags to IsValidShowDailyEvent.
    /// </summary>
    public DailyEventPopup m_DailyEventPopup;
    /// <summary>
    /// ShowQuietDailyEventButton always shows exactly one of this button and m_BtnQuietDailyEvent.
    /// </summary>
    public GameObject m_BtnDailyEvent;

    /// <summary>
    /// Handled the same way as m_DailyEventPopup; the popups are checked and opened independently,
    /// quiet one first.
    /// </summary>
    public QuietDailyEventPopup m_QuietDailyEventPopup;
    public GameObject m_BtnQuietDailyEvent;

    /// <summary>
    /// Refreshed on entering MAIN outside the tutorial and stopped when MAIN closes.
    /// </summary>
    public GiftBoxBehaviour GiftBox;
    /// <summary>
    /// Visible according to AssetInfo.ShowBeginnerPack in OnEnable; OnClickBeginnerPackage clears
    /// that flag and hides it once the package is owned.
    /// </summary>
    public GameObject BeginnerPackage;
    /// <summary>
    /// Asked for fresh info on entering MAIN outside the tutorial, and stopped with true when MAIN
    /// closes.
    /// </summary>
    public PackageNoticeBehaviour PackageNotice;

    /// <summary>
    /// Opened by TransferMarketBtnClick once neither limit-over box has claimed the screen.
    /// </summary>
    public TransferMarketMenuPopup TransMarketPopup;        // 전적 시장 메뉴 팝업

    // 구글 플레이
    public GameObject GooglePlay;
    /// <summary>
    /// The bubble needs a TweenScale component. GooglePlay, the button it belongs to, is shown only
    /// when Google Play services report signed in, and the bubble is never shown while that button
    /// is hidden.
    /// </summary>
    public GameObject GooglePlayBubble;

    /// <summary>
    /// Each league or quest effect adds a new child here from LeagueOpenEffectPrefab.
    /// </summary>
    public Transform ParentLeagueOpenEffect;
    public GameObject LeagueOpenEffectPrefab;
    /// <summary>
    /// Refers to the most recently created effect only; each start overwrites it.
    /// </summary>
    private LeagueOpenEffect m_LeagueOpenEffect;

    /// <summary>
    /// MainHeroine shows the body sprite and MainHeroineFace an optional face overlay; both are set
    /// in SetMainHeroinSprite.
    /// </summary>
    public UISprite         MainHeroine;
    public UISprite         MainHeroineFace;
    /// <summary>
    /// Each sprite's name gets a "_pm" suffix at night and loses it by day in
    /// RefreshMainBackground.
    /// </summary>
    public UISprite[]       MainBackgroundSprs;

    /// <summary>
    /// Shown in Start only for guest accounts.
    /// </summary>
    public GameObject GuestBind;

    /// <summary>
    /// Needs CMainBuffItemList; the list is rebuilt once in Awake.
    /// </summary>
    public GameObject BuffItemListObject;

// CHAT
    public GameObject       ChatServerBroken;
#endregion

#region private var
    /// <summary>
    /// Passed by ref to GetHeroineByIdx, which may adjust it, then incremented after each heroine
    /// click so the next click asks for the following entry.
    /// </summary>
    private int m_HeroineClickIdx = 0;
    /// <summary>
    /// Null means the background sprites have not been processed yet, so the first
    /// RefreshMainBackground always rewrites them.
    /// </summary>
    private bool? m_IsNight = null;      // 밤이냐?
#endregion

#region public, private func - sandbag protector
    /// <summary>
    /// Written by movePage, onGoToMain, InitPageBeforeStart and the arrow handlers. The handlers
    /// step it by one and clamp it to BATTLE..MANAGE, and the int cast picks the BGM and background
    /// page, so the enum order matters.
    /// </summary>
    public eMAINPAGE CurPage = eMAINPAGE.MAIN;          //기본 값 = 처음 화면.
    /// <summary>
    /// Set by SetGameList and reset to NOTHING by onGoToMain. onGotoBack on BATTLE looks up a
    /// gameList child by this name, so it must hold a real content there.
    /// </summary>
    public eCONTENT eGameContent = eCONTENT.NOTHING;    //기본 값

    /// <summary>
    /// eGameContent must name an existing child of gameList that has a GameList component.
    /// Otherwise this returns null; for example, this happens after onGoToMain resets it
    /// to NOTHING.
    /// </summary>
    public GameList CurGameList
    {
        get
        {
            //현재 위치에서 서브 게임리스트 가져옴.
            Transform t = gameList.transform.Find(eGameContent.ToString());
            return t != null ? t.GetComponent<GameList>() : null;
        }
    }

    /// <summary>
    /// These panel properties are assigned outside this class. The Show* methods treat null as "not
    /// loaded yet" and load the matching sub scene instead of opening the panel.
    /// </summary>
    public MailPanel MailPanel { get; set; } // 우편함
    public CollectionPanel CollectionPanel { get; set; } // 도감
    public TransferMarketPanel TransferMarketPanel { get; set; }   // 전적 시장

    public FriendListPanel FriendListPanel { get; set; } // 친구 리스트

    public ProfileInfoPopup ProfileInfoPopup { get; set; } // 프로필 정보 Popup

    public SponsorMissionUI SponsorMissionObjectUI { get; set; }                    // 후원 미션 창.

    public ManagerUseSkillPopup ManagerUseSkillPopup { get; set; }   // 운영 스킬 사용시 팝업

    public AllStarRoomPanel AllStarRoomPanel { get; set; }   // 올스타 방 관리 팝업

    /// <summary>
    /// closeMenu(BATTLE) calls setCloseSafe on it.
    /// </summary>
    public MainBattleTeamFormationView teamformationView { get; set; }

    /// <summary>
    /// Awake hides it when it is set.
    /// </summary>
    public GameObject HideBlackPanel { get; set; } // 커버씬의 검은 배경.

    #region 각종 MsgBox
    public MsgBoxPurchasePackage MsgBoxPurchasePackage
    {
        get;
        set;
    }
    public MsgBoxBonusPackage MsgBoxBonusPackage
    {
        get;
        set;
    }
    public MsgBoxMonthlyPackage MsgBoxMonthlyPackage
    {
        get;
        set;
    }
    public MsgBoxDailyPackage MsgBoxDailyPackage
    {
        get;
        set;
    }
    public MsgBoxVipStore MsgBoxVipStore
    {
        get;
        set;
    }
    public MsgBox1YearPackage MsgBox1YearPackage
    {
        get;
        set;
    }
    #endregion
#endregion

#region mono func
    /// <summary>
    /// Awake decides the entry flow before Start chooses the page. tutorialPopShow records whether
    /// the continue-or-restart box was opened, so that the battle-info arrow is not created
    /// underneath it.
    /// </summary>
    void Awake()
    {
        // 사용하지 않는 Asset 정리
        Resources.UnloadUnusedAssets();

        // Assigned before the calls below, so anything they trigger can already reach
        // MenuMain.instance.
        instance = this;

        // The scene starts with an empty back-button list; movePage and onGoToMain clear it again
        // whenever MAIN is entered.
        AppBackButtonManager.Instance.ClearList();

        //스토리 이벤트 매니저 데이터관련 초기화
        SingletonBehaviour<StoryEventManager>.Instance.Initialize();

        // 어둠을 지워준다.
        if (HideBlackPanel != null)
            HideBlackPanel.SetActive(false);

        // 상단 컨트롤 바 처음에는 움직이지 않게 한다.
        MainTopUserInfo.GetComponent<TweenPosition>().enabled = true;

        // Set only when the continue-or-restart box is opened below.
        bool tutorialPopShow = false;

        // With no tutorial instance, the saved tutorial step from the player's assets decides the
        // flow. Otherwise a running tutorial is resumed in the else branch.
        if (TutorialManager.CreateInstance == false)
        {
            // Read from AssetInfo.Tutorial, which may be 0 or negative.
            int nTT_Step = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Tutorial;
            //튜토리얼 시작시
            int nInitialStep = Mathf.Max(1, nTT_Step);
            // Mathf.Max raises any saved step below 1 to 1. A saved 0 becomes 1 and restarts the
            // tutorial directly, 10000 takes the finished branch, and any other value asks the
            // player.
            if (nInitialStep == 10000)
            {
                //튜토리얼 종료 처리.
                SingletonBehaviour<ChatNetworkManager>.Instance.InitChat(null);

                // For a finished tutorial, chat is started and one follow-up is shown: the package
                // popup if one is pending, else a CS_MatchPackage request for the previous match
                // type, else MsgBoxFP. On the review server both first choices are skipped.
                if (Singleton<OptionManager>.Instance.IsReviewServer == false && Singleton<CashPriceManager>.Instance.IsNeedPackagePopupOpen)
                    Singleton<CashPriceManager>.Instance.OpenPackagePopup();
                else if (Singleton<OptionManager>.Instance.IsReviewServer == false && Singleton<CashPriceManager>.Instance.PrevPlayedMatchType != 0)
                {
                    // Asks the server for the package that goes with the last played match type.
                    // PrevPlayedMatchType is zeroed after this block, so the request is made only
                    // once.
                    CS_MatchPackage req = new CS_MatchPackage();
                    req.match_type = Singleton<CashPriceManager>.Instance.PrevPlayedMatchType;
                    SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
                }
                else
                    MsgBoxManager.Instance.MsgBoxFP.Open();
            }
            else
            {
                // Step 1 is a fresh start, so the tutorial begins without asking.
                if (nInitialStep == 1)
                {
                    //튜토리얼 재개
                    SingletonBehaviour<TutorialManager>.Instance.Initialize();
                    SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(nInitialStep);
                }
                else
                {
                    // Any other step asks the player. The first callback resumes at the saved step
                    // through ActTutorialStep, and the second sends a tutorial reset request.
                    var msgbox = MsgBoxManager.Instance.MsgBox2Btn;
                    msgbox.Open(
                        SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_continue_title"),
                        SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_continue"),
                        SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_confirm"),
                        SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_restart"),
                        () =>
                        {
                            ActTutorialStep(nInitialStep);
                        },
                        TutorialAllReset
                    );
                    // Hiding the close button leaves only the two choices on the box.
                    if (msgbox.m_CloseBtn != null)
                    {
                        msgbox.m_CloseBtn.gameObject.SetActive(false);
                    }

                    // Keeps CreateBattleInfoArrow from running below while this box is open.
                    tutorialPopShow = true;
                }                
            }
        }
        else
        {
            //튜토리얼 이어 하기인 경우..
            if (TutorialManager.EndTutorial == false)
            {
                // Initialize has to run before ExecuteExceptionTutorial, which reads the
                // tutorial's current state and step.
                SingletonBehaviour<TutorialManager>.Instance.Initialize();	// do not comment out. 튜토리얼 복귀시 초기화해준다.

                ExecuteExceptionTutorial();
            }
        }

        // Zeroed only after the package checks above have read it.
        Singleton<CashPriceManager>.Instance.PrevPlayedMatchType = 0;	// 관전 결과가 팝업이 뜨면 리셋 처리를 한다. 한번만 활성화시키기 위함이다.
        // Called without a face name, so only the body sprite is set and the face overlay is
        // hidden.
        SetMainHeroinSprite();

        // 낮밤 처리
        RefreshMainBackground();
        // SponsorBtnClick sets this flag to true when it requests the sponsor mission list;
        // entering the scene resets it.
        Singleton<SponsorManager>.Instance.m_bReqShowPopup = false;

        // The battle-info arrow is created only when the tutorial box above is not showing.
        if (!tutorialPopShow)
        {
            Singleton<BeginnerManager>.Instance.CreateBattleInfoArrow();
        }

        // 버프리스트 생성
        BuffItemListObject.GetComponent<CMainBuffItemList>().UpdateMainBuffItemList();
    }

    /// <summary>
    /// Clears the static reference so that no code reaches a destroyed object through it.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    void OnEnable()
    {
        // Runs every time the object is enabled, so tutorial state and beginner-pack visibility
        // are re-read each time.
        centerMenuCharacter.SetActive(!TutorialManager.CreateInstance);
        BeginnerPackage.SetActive(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.ShowBeginnerPack);
    }

    /// <summary>
    /// Passes true to IsValidShowDailyEvent, unlike the button handler, which passes false.
    /// </summary>
    public void OpenDailyEventPopup()
    {
        if (m_DailyEventPopup.IsValidShowDailyEvent(true))
            m_DailyEventPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same check as OpenDailyEventPopup, but for the quiet daily event popup.
    /// </summary>
    public void OpenQuietDailyEventPopup()
    {
        if (m_QuietDailyEventPopup.IsValidShowDailyEvent(true))
            m_QuietDailyEventPopup.gameObject.SetActive(true);
    }

    //뒤로 들어왔을때 처리해줄  내용
    public void OnComeBack()
    {
        // On BATTLE the lodge box is tried first; a true result keeps the spirit-stone box from
        // opening as well, so at most one of the two appears.
        if (CurPage == eMAINPAGE.BATTLE)
        {
            // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
            if (!MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
            {
                MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open();
            }
        }
        else if ( CurPage == eMAINPAGE.MANAGE )
        {
            // The management page may not exist yet, so the cool-time restart runs only when
            // ManagementMain.Instance is set.
            if( ManagementMain.Instance != null )
                ManagementMain.Instance.RestartCoolTimeCoroutine();
        }
    }

    /// <summary>
    /// True shows the bubble and false hides it. Nothing happens while the GooglePlay button is
    /// missing or hidden.
    /// </summary>
    void ShowGooglePlayBubble(bool flag)
    {
        // 구글 플레이 버튼이 보이지 않는 상태(게스트 인증중)에서는 버블을 보여주지 않는다.
        if (GooglePlay == null || GooglePlay.activeSelf == false)
        {
            return;
        }

        // 버블의 움직임을 정의한다.
        TweenScale tbubble = GooglePlayBubble.GetComponent<TweenScale>();

        // SetPopupMenuUnShow itself calls this method with false, which only closes the bubble, so
        // it cannot recurse back into this branch.
        if (flag == true)
        {
            SetPopupMenuUnShow();
            GooglePlayBubble.SetActive(true);
            // Clearing onFinished drops the deactivate callback left by an earlier hide, which
            // would otherwise switch the bubble off when the show tween ends.
            tbubble.duration = .25f;
            tbubble.method = UITweener.Method.BounceIn;
            tbubble.onFinished = null;
            tbubble.Play(true);
            tbubble.Reset();
        }
        else
        {
            // Hiding runs only when the bubble is visible; the tween plays in reverse and
            // onFinished deactivates the bubble afterwards.
            if (GooglePlayBubble.activeSelf == true)
            {
                tbubble.duration = .1f;
                tbubble.method = UITweener.Method.EaseOut;
                tbubble.onFinished = (tween) => { tween.gameObject.SetActive(false); };
                tbubble.Play(false);
                tbubble.Reset();
            }
        }
    }

    /// <summary>
    /// Flips between showing and hiding according to whether the bubble is currently active.
    /// </summary>
    void ToggleGooglePlayBubble()
    {
        ShowGooglePlayBubble(!GooglePlayBubble.activeSelf);
    }

    /// <summary>
    /// Each Google Play button opens its board only while signed in, and always closes the bubble
    /// afterwards.
    /// </summary>
    void OnClickLeaderBoardBtn()
    {
        if (SingletonBehaviour<GooglePlayManager>.Instance.getGooglePlayServiceSigned() == true)
        {
            SingletonBehaviour<GooglePlayManager>.Instance.showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_LEADERBOARD);
        }
        ShowGooglePlayBubble(false);
    }

    /// <summary>
    /// Same pattern as the leaderboard button, for achievements.
    /// </summary>
    void OnClickAchievementBtn()
    {
        if (SingletonBehaviour<GooglePlayManager>.Instance.getGooglePlayServiceSigned() == true)
        {
            SingletonBehaviour<GooglePlayManager>.Instance.showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_ACHIEVEMENT);
        }
        ShowGooglePlayBubble(false);
    }

    /// <summary>
    /// Same pattern as the leaderboard button, for quests.
    /// </summary>
    void OnClickQuestBtn()
    {
        if (SingletonBehaviour<GooglePlayManager>.Instance.getGooglePlayServiceSigned() == true)
        {
            SingletonBehaviour<GooglePlayManager>.Instance.showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_QUEST);
        }
        ShowGooglePlayBubble(false);
    }

    /// <summary>
    /// All three menu rows and both arrows are hidden first; setMainPage below brings up the
    /// starting page.
    /// </summary>
    void Start()
    {
        leftMenus.SetActive(false);
        centerMenus.SetActive(false);
        rightMenus.SetActive(false);
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);

        Debug.Log("PlayerAssetManager.Instance.AssetInfo.IsGuest = " + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest.ToString(), gameObject);
        // Only guest accounts see the account-binding button.
        GuestBind.SetActive(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest);

        // 구글 플레이 관련 버튼은 게스트 인증중일때는 비활성화 시킨다
        if (GooglePlay != null)
        {
            // Shown only when Google Play services report signed in.
            GooglePlay.SetActive(SingletonBehaviour<GooglePlayManager>.Instance.getGooglePlayServiceSigned());
        }

        // 다이렉트 입장 타입이면 배틀 페이지로 시작한다.
        bool bRet1 = Singleton<MatchManager>.Instance.IsDirectBattlePageByNormalMatch();
        // Three independent checks, each of which forces BATTLE. bRet1 to bRet3 are kept to choose
        // which direct-entry list is opened below.
        if (bRet1)
        {
            CurPage = eMAINPAGE.BATTLE;
        }

        bool bRet2 = Singleton<MatchManager>.Instance.IsDirectBattlePageByColosseum();
        if (bRet2)
        {
            CurPage = eMAINPAGE.BATTLE;
        }

        bool bRet3 = Singleton<MatchManager>.Instance.IsDirectBattlePageByLeague();
        if (bRet3)
        {
            CurPage = eMAINPAGE.BATTLE;
        }

        // Removes any messages still queued from the previous scene, with this object passed as
        // the argument.
        Singleton<MsgOverScenesManager>.Instance.PopAllMsg(gameObject);

        // When the first page is not MAIN, the character's appear motion is suppressed and boss
        // points are requested here, since movePage requests them only on MAIN.
        if (CurPage != eMAINPAGE.MAIN)
        {
            centerMenuCharacter.GetComponent<MenuCharacter>().IsForbidAppearMotion = true;
            // 보스 목록을 서버에 요청한다.
            SingletonBehaviour<NetworkManager>.Instance.ReqBossPoint();
        }
        // Passing true keeps movePage from opening the daily event popups during Start;
        // ShowQuietDailyEventButton runs at the end instead.
        setMainPage(CurPage, true);

        // 다이렉트 입장이면서, 튜토리얼 상태가 아니면
        if (bRet1 && (TutorialManager.CreateInstance == false ||
            (TutorialManager.CreateInstance == true && Singleton<MatchManager>.Instance.IsDirectBattlePageTutorialStep())))
        {
            // Normal-match direct entry is allowed outside the tutorial, or inside it only when
            // MatchManager reports a direct-battle tutorial step. The chapter comes from the
            // stored play-start id, content and chapter type.
            gameContents.GetComponent<MenuContents>().setClose();

            // 뉴리그 정보를 이용해 다이렉트로 바로 입장하는 것을 체크한다.
            bool bReqNewChapter = Singleton<MatchManager>.Instance.IsValidPlayMCNewLeague();
            Chapter ChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter(Singleton<MatchManager>.Instance.m_PlayStartChapterId, Singleton<MatchManager>.Instance.m_PlayStartContent);
            MenuMain.instance.SetGameList(Singleton<MatchManager>.Instance.m_PlayStartContent, ChapterData, Singleton<MatchManager>.Instance.m_PlayStartChapterType, bReqNewChapter);
        }
        else if (bRet2 && TutorialManager.CreateInstance == false)
        {
            // Colosseum direct entry runs only outside the tutorial. It opens the colosseum list
            // with no chapter data, then shows its info panel.
            gameContents.GetComponent<MenuContents>().setClose();

            MenuMain.instance.SetGameList(eCONTENT.COLOSSEUM, null, eCHAPTER.COLOSSEUM);

            // The colosseum child is found by its enum name so that its GameListColosseumInfo can
            // be reached.
            GameListCOLOSSEUM ColosseumList = MenuMain.instance.gameList.transform.Find(eCONTENT.COLOSSEUM.ToString()).GetComponent<GameListCOLOSSEUM>();
            if (ColosseumList != null)
            {
                ColosseumList.GameListObject.GetComponent<GameListColosseumInfo>().ShowColosseumInfo();
            }
        }
        else if (bRet3 && TutorialManager.CreateInstance == false)
        {
            // League direct entry activates the "PVP" child directly instead of going through
            // SetGameList, then sends the PVP info request with that list.
            instance.gameContents.GetComponent<MenuContents>().setClose();
            gameList.transform.Find("PVP").gameObject.SetActive(true);
            Singleton<PVPManager>.Instance.SendPVPInfoMsg(instance.gameList.transform.Find(eCONTENT.PVP.ToString()).GetComponent<GameList>());
        }

        // The music track is chosen by the page's int value.
        CSoundManager.Instance.PlayBGM((int)CurPage);

        // 경기 완료 시점이다 (11.10.17)
        Singleton<MatchManager>.Instance.m_PlayBattle = false;
        // Sent right after m_PlayBattle is cleared.
        Singleton<MatchManager>.Instance.SendCompleteFailMsg();

        // 서버에서 준 동기화 정보대로 보상 UI 팝업
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();

        // CDN 다운로드 스피드 체크를 서버에 보낸다.
        Singleton<OptionManager>.Instance.SendCDNSpeedCheck();

        // Picks which daily event button is visible, since setMainPage above skipped that step.
        ShowQuietDailyEventButton();
    }

    public void OpenBuyCashPage()
    {
        // The cash page opens only after the in-app purchase manager reports initialized, through
        // the callback.
        DRATADEXInAppPurchaseManager.Instance.CheckInitialized(ConfirmOpenBuyCashPage);
    }
    /// <summary>
    /// onGotoBack and the shop page run in this frame; the coroutine lowers the center menu one
    /// frame later, after both.
    /// </summary>
    private void ConfirmOpenBuyCashPage()
    {
        StartCoroutine(ExceptionBuyCashPageCoroutine());
        MenuMain.instance.onGotoBack();

        ShopSubMenu.OpenBuyCashPage();
    }
    private IEnumerator ExceptionBuyCashPageCoroutine()
    {
        // Waits one frame so setDown runs after the calls made in ConfirmOpenBuyCashPage and
        // ConfirmOpenBuyGoldPage.
        yield return null;
        centerMenus.GetComponent<MainMenus>().setDown();
    }

    /// <summary>
    /// Only sends a server-date request; the gold page itself is opened through
    /// ConfirmOpenBuyGoldPage.
    /// </summary>
    public void OpenBuyGoldPage()
    {
        CS_ServerDate serverdate = new CS_ServerDate();
        serverdate.list_num = 100;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(serverdate);
    }

    /// <summary>
    /// Same sequence as ConfirmOpenBuyCashPage, ending on the gold page instead.
    /// </summary>
    public void ConfirmOpenBuyGoldPage()
    {
        StartCoroutine(ExceptionBuyCashPageCoroutine());
        MenuMain.instance.onGotoBack();

        ShopSubMenu.OpenBuyGoldPage();
    }

    void CheckInventory()
    {
        // The lodge box is opened one frame later through CheckInventoryCoroutine.
        StartCoroutine(CheckInventoryCoroutine());
    }
    IEnumerator CheckInventoryCoroutine()
    {
        yield return null;
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open();
    }

    /// <summary>
    /// Opens the lodge box at once; EndLeagueOpenEffect calls it after an effect ends.
    /// </summary>
    public void LimitOverBoxCheckInventory()
    {
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open();
    }

    private void StartAllStarMatchCreate()
    {
        // Does nothing unless FlagManager reports a powerful enemy; the match id, raid level and
        // hero-entry flag all come from FlagManager.
        if (Singleton<FlagManager>.Instance.IsAppearPowerfulEnemy)
        {
            AllStarRoomPanel.OpenForCreateRoomSafe(Singleton<FlagManager>.Instance.PowerfulEnemyMatchID, Singleton<FlagManager>.Instance.RaidLevel, Singleton<FlagManager>.Instance.IsEntryHero);
        }
    }

    void FriendRequest(FriendInfo target)
    {
        // An existing friend gets the "already friend" box; any other state gets the request box.
        if (target.State == FriendInfo.FriendState.ALREADY_FRIEND)
        {
            MsgBoxManager.Instance.MsgBoxAlreadyFriend.Open(target);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxReqFriend.Open(target);
        }
    }

    void InitPageBeforeStart(eMAINPAGE page = eMAINPAGE.MAIN)
    {
        // Only sets CurPage without moving the page. If this runs before Start, Start opens that
        // page unless a direct battle entry overrides it.
        CurPage = page;

        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    public void setMainPage(eMAINPAGE page, bool CallByStartFunc = false)
    {
        // The background gets its page first, then movePage switches the menus; CallByStartFunc is
        // passed through unchanged.
        background.GetComponent<MainBackground>().setPage((int)page);
        movePage(page, null, CallByStartFunc);
    }

    // 입력받은 페이지의 종료함수를 호출해준다
    public void closeMenu(eMAINPAGE page)
    {
        // BATTLE closes its row, contents, content background and banner, and empties and hides
        // all five content lists.
        if (page == eMAINPAGE.BATTLE)
        {
            leftMenus.GetComponent<MainMenus>().setDown();
            gameContents.GetComponent<MenuContents>().setClose();
            subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
            eventBanner.GetComponent<EventBanner>().setClose();

            // Visits the gameList children named after eCONTENT values 0 to 4 and requires each
            // one to exist and carry a GameList.
            for (int i = 0; i < 5; i++)
            {
                gameList.transform.Find(((eCONTENT)i).ToString()).GetComponent<GameList>().DeleteItemList();
                gameList.transform.Find(((eCONTENT)i).ToString()).gameObject.SetActive(false);
            }

            // The shared info panel's tween is played in reverse.
            gameList.transform.Find("GameListInfo").GetComponent<TweenPosition>().Play(false);

            teamformationView.setCloseSafe();
        }
        else if (page == eMAINPAGE.MAIN)
        {
            // Closing MAIN hides its controls and stops the notice, gift and package widgets.
            // PackageNotice.Stop receives true.
            MainPageCtrls.SetActive(false);

            centerMenus.GetComponent<MainMenus>().setDown();
            NoticeBubble.Stop();
            GiftBox.Stop();
            PackageNotice.Stop(true);
            Singleton<BeginnerManager>.Instance.SetActiveBattleInfoArrow(false);
        }
        else if ( page == eMAINPAGE.MANAGE )
        {
            // ManagementMain may not be loaded, so it is closed only when its instance exists.
            rightMenus.GetComponent<MainMenus>().setDown();

            if( ManagementMain.Instance != null )
                ManagementMain.Instance.Close();
        }

        // Every page close, whichever page it was, also closes the shop, the card menu and the
        // Google Play bubble.
        ShopSubMenu.Open(false);
        SetPopupMenuUnShow();
    }

    public void movePage(eMAINPAGE page, Action<SubScene> SubSceneLoadCompleteFunc = null, bool CallByStartFunc = false)
    {
        // CurPage is updated before the page-specific work, so the BGM at the end follows the new
        // page.
        CurPage = page;

        pageObj.GetComponent<MainPage>().setPage((int)page);

        // On BATTLE the lodge box is tried before the spirit-stone box, so at most one opens; then
        // the left row rises and only the right arrow animates.
        if (page == eMAINPAGE.BATTLE)
        {
            // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
            if (!MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
            {
                MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open();
            }

            leftMenus.GetComponent<MainMenus>().setUp();

            leftArrow.GetComponent<MainArrowIcon>().stop();
            rightArrow.GetComponent<MainArrowIcon>().play();

            // The content menu is re-initialised on every entry to BATTLE.
            gameContents.GetComponent<MenuContents>().init();
        }
        else if (page == eMAINPAGE.MAIN)
        {
            // 인벤토리 팝업이 차있는 경우, 닫아준다.
            MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
            // Both limit-over boxes are closed on MAIN and MANAGE, since they belong to the battle
            // flow.
            MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

            // MAIN raises the center row and animates both arrows.
            centerMenus.GetComponent<MainMenus>().setUp();

            leftArrow.GetComponent<MainArrowIcon>().play();
            rightArrow.GetComponent<MainArrowIcon>().play();

            // During the tutorial the notice, heroine, gift, package and boss-point refreshes are
            // all skipped.
            if (TutorialManager.CreateInstance == false)
            {
                NoticeBubble.RefreshNoticeList();

                SetMainHeroinSprite();

                GiftBox.Refresh();
                PackageNotice.StopAndReqInfo();

                //다른 페이지로 이동했을때, Refresh해준다.
                SingletonBehaviour<NetworkManager>.Instance.ReqBossPoint();
            }

            // Rewrites the background sprites only if day or night changed since the last call.
            RefreshMainBackground();
            MainPageCtrls.SetActive(true);

            // The battle-info arrow is re-enabled here and hidden again when MAIN closes.
            Singleton<BeginnerManager>.Instance.SetActiveBattleInfoArrow(true);

            AppBackButtonManager.Instance.ClearList();

            // The daily event popups open on every entry to MAIN except the one made from Start.
            if (CallByStartFunc == false)
            {
                OpenQuietDailyEventPopup();
                OpenDailyEventPopup();
                ShowQuietDailyEventButton();
            }
        }
        else if (page == eMAINPAGE.MANAGE)
        {
            // 인벤토리 팝업이 차있는 경우, 닫아준다.
            MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
            MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

            // MANAGE raises the right row and animates only the left arrow.
            rightMenus.GetComponent<MainMenus>().setUp();

            leftArrow.GetComponent<MainArrowIcon>().play();
            rightArrow.GetComponent<MainArrowIcon>().stop();

            // SubSceneLoadCompleteFunc is used only on this page; it is handed to
            // ManagementMainExt.OpenSafe with the current ManagementMain.Instance.
            ManagementMainExt.OpenSafe(ManagementMain.Instance, SubSceneLoadCompleteFunc);

            // 운영 정보 요청
            SingletonBehaviour<NetworkManager>.Instance.ReqManagerInfo();
        }

        // Music is switched last, by the page's int value.
        CSoundManager.Instance.PlayBGM((int)CurPage);
    }

    /// <summary>
    /// Shows the list for one content and hides the others. type must name an existing child of
    /// gameList; ChapterData, the chapter type and bNewChapter are passed on to that list's
    /// SetGameList.
    /// </summary>
    public void SetGameList(eCONTENT type, Chapter ChapterData = null, eCHAPTER eChapterType = default(eCHAPTER), bool bNewChapter = false)
    {
        //타입 설정
        eGameContent = type;

        //배경화면 처리
        if (leftMenus.activeSelf == true)
        {
            leftMenus.GetComponent<MainMenus>().setDown();
        }

        //배경화면 처리
        var bg = subContentsMenuBg.GetComponent<SubContentsMenuBackground>();
        // PVP is opened without the content background, and COLOSSEUM and PVP without the banner;
        // both are opened only if not already open.
        if (bg.IsOpen == false && type != eCONTENT.PVP)
        {
            bg.setOpen();
        }

        //배너 처리
        var banner = eventBanner.GetComponent<EventBanner>();
        if (banner.IsOpen == false && type != eCONTENT.COLOSSEUM && type != eCONTENT.PVP)
        {
            banner.setOpen();
        }

        //GameList 컨텐츠 켬 / 끔 처리
        var go = gameList.transform.Find(eGameContent.ToString()).gameObject;
        // Compares children by object. If type's child is not one of the five for eCONTENT 0 to 4,
        // all five are switched off and that child keeps its current state.
        for (int i = 0 ; i < 5 ; i++)
        {
            //On / Off 처리
            var o = gameList.transform.Find(((eCONTENT)i).ToString()).gameObject;
            if (o == go)
            {
                o.SetActive(true);

                var list = o.GetComponent<GameList>();
                // InitGameList runs before SetGameList so the list is reset before new chapter
                // data goes in; BackBtnClick is cleared afterwards.
                list.InitGameList();
                list.SetGameList(ChapterData, eChapterType, bNewChapter);
                list.BackBtnClick = false;
            }
            else
            {
                o.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets all five content lists without changing which one is active.
    /// </summary>
    public void AllInitGameList()
    {
        //GameList 컨텐츠 켬 / 끔 처리
        for (int i = 0; i < 5; i++)
        {
            //On / Off 처리
            var o = gameList.transform.Find(((eCONTENT)i).ToString()).gameObject;
            o.GetComponent<GameList>().InitGameList();
        }
    }

    /// <summary>
    /// Closes the content background, banner and game list panel, but leaves CurPage and the menu
    /// rows unchanged.
    /// </summary>
    public void CloseBattleState()
    {
        subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
        eventBanner.GetComponent<EventBanner>().setClose();
        gameList.GetComponent<MenuGameList>().setClose();
    }

    #region click event
    // 메인 페이지로 이동
    public void onGoToMain()
    {
        // Already on MAIN means nothing to do.
        if (CurPage == eMAINPAGE.MAIN)
            return;

        // 리스트에 들어가 있는 상태면 InitList 실행.
        if (CurPage == eMAINPAGE.BATTLE)
        {
            // CurGameList may be null, so its info object is hidden only when both exist.
            var o = CurGameList;
            if (o != null && o.GameListInfoObject != null)
            {
                o.GameListInfoObject.SetActive(false);
            }

            // Cleared only after CurGameList has been read, since that property looks up
            // eGameContent.
            eGameContent = eCONTENT.NOTHING;

            // Both the match-info and PVP sub scenes are unloaded when leaving BATTLE, each with
            // true.
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PVP, true);
        }

        // 현재 위치 닫기.
        closeMenu(CurPage);

        //메인 페이지였음.
        CurPage = eMAINPAGE.MAIN;

        // The main page is reached through MainBackground rather than by calling movePage
        // directly, using the same three calls as the arrow handlers.
        instance.SetShowParentBackGround(true);

        instance.subContentsMenuBg.SetActive(true);
        // The lock is released first, so this return works even while an overlay set the lock
        // through ShowCurPage(false).
        background.GetComponent<MainBackground>().isLock = false;
        background.GetComponent<MainBackground>().OnAfterChangePage((int)CurPage);
        background.GetComponent<MainBackground>().setPage((int)CurPage, true);

        // The back-button list is emptied again after the page switch.
        AppBackButtonManager.Instance.ClearList();
    }

    public void onGotoBack()
    {
        // The back action depends on the page: BATTLE defers to the current list, and MAIN and
        // MANAGE close the first open panel they check.
        switch (CurPage)
        {
        case eMAINPAGE.BATTLE:
            // Requires eGameContent to name a gameList child with a GameList; after onGoToMain it
            // is NOTHING.
            gameList.transform.Find(eGameContent.ToString()).GetComponent<GameList>().MainBackBtnClick();
            break;

        case eMAINPAGE.MAIN:
            // 예외상황 처리
            MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
            MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);
            // On MAIN the checks go mail, then friends, then market. With none open, onGoToMain
            // returns at once because CurPage is MAIN, so only the back list is cleared.
            if (MailPanel != null && MailPanel.gameObject.activeSelf)
            {
                ShowMail(false);								
            }
            else if (FriendListPanel != null && FriendListPanel.gameObject.activeSelf)
            {
                ShowFriendList(false);
            }
            else if (TransferMarketPanel != null && TransferMarketPanel.gameObject.activeSelf)
            {
                ShowTransferMarket(false);
            }
            else
            {
                onGoToMain();
                AppBackButtonManager.Instance.ClearList();
            }
            break;

        case eMAINPAGE.MANAGE:
            // On MANAGE the collection is checked before the market; with neither open the player
            // is sent to MAIN.
            if (CollectionPanel != null && CollectionPanel.gameObject.activeSelf)
            {
                ShowCollection(false);
            }
            else if (TransferMarketPanel != null && TransferMarketPanel.gameObject.activeSelf)
            {
                ShowTransferMarket(false);
            }
            else
            {
                onGoToMain();
            }
            break;
        }
    }

    /// <summary>
    /// Blocked while the background is locked or already on MANAGE. From BATTLE it goes to MAIN,
    /// and from MAIN to MANAGE.
    /// </summary>
    public void RightArrowClick()
    {
        if (background.GetComponent<MainBackground>().isLock)
            return;

        if (CurPage >= eMAINPAGE.MANAGE)
            return;

        closeMenu(CurPage);
        // The old page is closed with the old CurPage before the value moves one step right.
        CurPage += 1;
        background.GetComponent<MainBackground>().isLock = false;
        background.GetComponent<MainBackground>().OnAfterChangePage((int)CurPage);
        background.GetComponent<MainBackground>().setPage((int)CurPage, true);

        //튜토리얼일때,
        if (TutorialManager.CreateInstance == true)
        {
            // In the tutorial, reaching this step advances it by one.
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MANAGER8))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    /// <summary>
    /// Mirror of RightArrowClick: blocked when locked or already on BATTLE, otherwise steps one
    /// page left.
    /// </summary>
    void LeftArrowClick()
    {
        if (background.GetComponent<MainBackground>().isLock)
            return;

        if (CurPage <= eMAINPAGE.BATTLE)
            return;

        closeMenu(CurPage);
        CurPage -= 1;
        background.GetComponent<MainBackground>().isLock = false;
        background.GetComponent<MainBackground>().OnAfterChangePage((int)CurPage);
        background.GetComponent<MainBackground>().setPage((int)CurPage, true);

        //튜토리얼일때,
        if (TutorialManager.CreateInstance == true)
        {
            // Any of the three listed tutorial steps advances by one on a left move.
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH2))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_2))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MANAGER21))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    //카드매니져
    private void OnClickCardManage()
    {
        // If the lodge box is open on the main scene's BATTLE page, the view first moves right,
        // then the box closes. When both boxes are open, the first move changes CurPage, so the
        // second check does not move again.
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.gameObject.activeSelf == true)
        {
            if (LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN && instance.CurPage == eMAINPAGE.BATTLE)
            {
                RightArrowClick();
            }
            MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        }

        if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.gameObject.activeSelf == true)
        {
            if (LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN && instance.CurPage == eMAINPAGE.BATTLE)
            {
                RightArrowClick();
            }
            MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);
        }

        // The shop closes before the card menu toggles, so the two never stay open together.
        ShopSubMenu.Open(false);
        CardManageSubMenu.Toggle();

        //TUTORIAL ADD
        if (TutorialManager.CreateInstance == true)
        {
            // Each of the two listed tutorial steps is checked on its own.
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_FORMAION4))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT2))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    //카드매니져(연산가기)
    private void OnClickCardMangeEnchant()
    {
    	// The message is queued before the card-manage sub scene starts loading.
    	Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectEnchant", null);
    	SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, AnchorTrans, null, MainSceneRootTrans.gameObject);
    }


    /// <summary>
    /// A full inventory cancels gacha: if the lodge box opens, menus close and nothing is sent. An
    /// open spirit-stone box is closed and the flow continues.
    /// </summary>
    private void OnClickGacha()
    {
        // 아이템 인벤토리가 풀이 되었을때는 가챠를 돌릴 수 없다.
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
        {
            SetPopupMenuUnShow();
            return;
        }

        if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.gameObject.activeSelf == true)
        {
            MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);
        }

        //가챠  튜토리얼
        if (TutorialManager.CreateInstance == true)
        {
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_GACHA1))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }

        // Menus close and BGM stops before the gacha page request goes out.
        SetPopupMenuUnShow();

        CSoundManager.Instance.StopBGM();

        CS_Gacha_Page req = new CS_Gacha_Page();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    void CheatBtnClick()
    {
    }

    // 리그 체험을 누르면 실행되는 함수
    void LeaguePageDirectGoBtnClick()
    {
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open() == true)
            return;

        // 스피릿 스톤이 넘쳤을때 뜨는 팝업이 떠 있는 상태면 중복 팝업을 하지 않는다.
        if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open() == true)
            return;

        // The shop, side menus and queued messages are cleared before the page change.
        instance.ShopSubMenu.Open(false);
        SetPopupMenuUnShow();

        // 팝업이 위에 떠있는 상태면 날려버린다.
        Singleton<MsgOverScenesManager>.Instance.PopAllMsg(gameObject);

        // MAIN -> BATTLE로 이동한다
        closeMenu(eMAINPAGE.MAIN);
        // The closed page is always MAIN here, whatever CurPage holds.
        setMainPage(eMAINPAGE.BATTLE);

        // If the league chapter equals the last chapter id, the previous chapter opens as FREE.
        // For example, with a last id of 20, chapter 19 opens as FREE; any other id opens as
        // NORMAL.
        int ChapterId = Singleton<MatchManager>.Instance.GetLeagueChapterId();

        // Free
        if (ChapterId == SingletonBehaviour<DBManager>.Instance.LastChapterId)
        {
            ChapterId = SingletonBehaviour<DBManager>.Instance.LastChapterId - 1;

            Chapter ChapterDatam = SingletonBehaviour<DBManager>.Instance.GetGameChapter(ChapterId, eCONTENT.NORMAL);

            gameContents.GetComponent<MenuContents>().setClose();
            MenuMain.instance.SetGameList(eCONTENT.NORMAL, ChapterDatam, eCHAPTER.FREE);
        }
        // Normal
        else
        {
            // The normal path also asks MatchManager whether a new-league entry applies.
            Chapter ChapterDatam = SingletonBehaviour<DBManager>.Instance.GetGameChapter(ChapterId, eCONTENT.NORMAL);

            gameContents.GetComponent<MenuContents>().setClose();

            // 서버에 새로운 챕터에 입장이라는 명령이 있는지 정보를 확인한다
            bool bReqNewChapter = Singleton<MatchManager>.Instance.IsValidPlayMCNewLeague();

            MenuMain.instance.SetGameList(eCONTENT.NORMAL, ChapterDatam, eCHAPTER.NORMAL, bReqNewChapter);
        }

        // 튜토리얼일때
        if (TutorialManager.CreateInstance == true)
        {
            // In the tutorial, this step advances by one after the list opens.
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_1))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    // 공지사항
    void OnClickShowNotice()
    {
        // ShowNotice and ShowEvent both receive true.
        SingletonBehaviour<C2SMercuryManager>.Instance.ShowNotice(true);
    }

    // 이벤트
    void OnClickShowEvent()
    {
        SingletonBehaviour<C2SMercuryManager>.Instance.ShowEvent(true);
    }

    // 게스트 계정 연동
    void OnClickShowHubDialog()
    {
        // Opens the hub manager's home dialog.
        SingletonBehaviour<C2SHubManager>.Instance.OpenDialogHome();

    }

    // 게스트 계정 연동
    void OnClickGuestBind()
    {
        // Starts guest account binding through NetworkManager.
        NetworkManager.Instance.HubGuestBind();
    }

    /// <summary>
    /// Does nothing while the popup property is null.
    /// </summary>
    public void OpenManagerUseSkillPopup(int charID, int charLv, int skID, int skLv)
    {
        if (ManagerUseSkillPopup != null)
        {
            ManagerUseSkillPopup.Open(charID, charLv, skID, skLv);
        }
    }

    // 프로필보기 클릭
    public void ProfileBtnClick()
    {
        // Closes menus and both limit-over boxes, then requests the player's own profile.
        SetPopupMenuUnShow();

        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        // 자신의 프로필 인포를 날린다
        CS_Profile msg = new CS_Profile();
        // The request targets the player's own UserHandle.
        msg.target_sid = PlayerAssetManager.Instance.AssetInfo.UserHandle;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    // 후원 미션
    void SponsorBtnClick()
    {
        // Clears menus and boxes, then requests the sponsor mission list.
        SetPopupMenuUnShow();

        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);


        // 후원 미션 리스트를 불러온다.
        CS_ChainMissionList pkt = new CS_ChainMissionList();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pkt);

        // Set after the request is sent; Awake resets it on the next scene entry.
        Singleton<SponsorManager>.Instance.m_bReqShowPopup = true;
    }

    /// <summary>
    /// Shows or hides the sponsor UI over the current page, which is taken down or restored through
    /// ShowCurPage.
    /// </summary>
    public void ShowSponsorMissionPopup(bool flag)
    {
        ShowCurPage(!flag);

        // When the UI is not set yet, only a show loads the SPONSOR sub scene; a hide does nothing
        // more.
        if (SponsorMissionObjectUI == null)
        {
            if (flag == true)
            {
                SubSceneManager.Instance.LoadSubScene(eSUBSCENE.SPONSOR, MainSceneRootTrans);
            }
        }
        else
        {
            SponsorMissionObjectUI.Show(flag);
        }
    }

    /// <summary>
    /// True restores the current page and false takes it down behind an overlay panel.
    /// </summary>
    public void ShowCurPage(bool flag)
    {
        // 상단 컨트롤 바를 위로 올린다.
        MainTopUserInfo.GetComponent<TweenPosition>().Play(flag);

        // Locking on false keeps the arrow handlers from switching pages while an overlay is open.
        background.GetComponent<MainBackground>().isLock = !flag;

        if (flag == true)
        {
            // Restoring runs movePage again on the same page, so its entry side effects, such as
            // popups and refreshes, run again.
            movePage(CurPage);
        }
        else
        {
            // The page is closed without changing CurPage, and both arrows stop.
            closeMenu(CurPage);

            leftArrow.GetComponent<MainArrowIcon>().stop();
            rightArrow.GetComponent<MainArrowIcon>().stop();
        }
    }

    // 채팅
    public void ChatBtnClick()
    {
        // 튜토리얼 중에는 채팅창을 열 수 없다.
        if (TutorialManager.CreateInstance == true)
        {
            // No chat during the tutorial.
            return;
        }

        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        SetPopupMenuUnShow();

        // The chat popup opens only in the callback passed to InitChat.
        SingletonBehaviour<ChatNetworkManager>.Instance.InitChat(() =>
        {
            MsgBoxManager.Instance.ChatPopup.Open(true);
        });		
    }

    // 친구
    private void FriendBtnClick()
    {
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        SetPopupMenuUnShow();

        // The friend list panel opens from the callback passed to ReqFriendList, not directly
        // here.
        Singleton<FriendListManager>.Instance.ReqFriendList(false, () => ShowFriendList(true));
    }

    protected void ShowFriendList(bool flag)
    {
        ShowCurPage(!flag);
        // global:: is needed because the property FriendListPanel hides the type of the same name
        // inside this class.
        FriendListPanelExt.OpenSafe(FriendListPanel, flag, global::FriendListPanel.FriendListState.MANAGEMENT, global::FriendListPanel.FriendListSubState.NONE);
    }

    //메인메뉴에서 운영 페이지로 이동한 뒤 바로 전적시장 열기
    void DirectTransferMarketBtnClick()
    {
        // Only the lodge box is checked here. CurPage moves one step right, and
        // ManageSceneLoadCompleteByDirect is handed to MainBackground as the completion callback.
        if( MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open() == true )
            return;

        closeMenu(CurPage);
        CurPage += 1;
        background.GetComponent<MainBackground>().isLock = false;
        background.GetComponent<MainBackground>().OnAfterChangePage((int)CurPage, ManageSceneLoadCompleteByDirect);
        background.GetComponent<MainBackground>().setPage((int)CurPage, true);
    }

    /// <summary>
    /// Runs through the callback passed in DirectTransferMarketBtnClick; the sub scene argument is
    /// not used.
    /// </summary>
    void ManageSceneLoadCompleteByDirect(SubScene SubScene_ManagementData)
    {
        // 전적 시장 페이지를 보여준다
        TransferMarketBtnClick();
    }

    // 전적시장버튼 선택
    public void TransferMarketBtnClick()
    {
        // 밀린 보상이 있을시 버튼 클릭 막는다
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open() == true)
        {
            // Either limit-over box opening cancels the market popup; menus are closed in every
            // outcome.
            SetPopupMenuUnShow();
            return;
        }


        if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open() == true)
        {
            SetPopupMenuUnShow();
            return;
        }

        SetPopupMenuUnShow();
        TransMarketPopup.Open(true);
    }

    /// <summary>
    /// Opens the market panel of the given type. If either limit-over box opens, it stops before
    /// taking the current page down.
    /// </summary>
    public void ShowTransferMarket(TransferMarketPanel.eTransferMarketType marketType)
    {
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open() == true)
        {
            SetPopupMenuUnShow();
            return;
        }

        if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open() == true)
        {
            SetPopupMenuUnShow();
            return;
        }

        ShowCurPage(false);

        if (TransferMarketPanel == null)
        {
            // The market type is registered as sub data before the load, so the sub scene is
            // loaded with it.
            SubSceneManager.Instance.AddSubSceneSubData(eSUBSCENE.TRANSFER_MARKET, marketType);
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TRANSFER_MARKET, MainSceneRootTrans,
                                                  LoadCompleteMarket);
        }
        else
        {
            // An existing panel is reopened with the given type and true.
            TransferMarketPanel.Open(true, marketType, true);
        }

        SetPopupMenuUnShow();
    }

    /// <summary>
    /// Menus are closed again once the market sub scene finishes loading.
    /// </summary>
    void LoadCompleteMarket(SubScene SubSceneInfo)
    {
        SetPopupMenuUnShow();
    }

    /// <summary>
    /// Without a type, the market is shown as NORMAL. When the panel is not set, a hide only
    /// restores the current page.
    /// </summary>
    void ShowTransferMarket(bool flag)
    {
        ShowCurPage(!flag);

        if (TransferMarketPanel == null)
        {
            if (flag == true)
            {
                SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TRANSFER_MARKET, MainSceneRootTrans);
            }
        }
        else
        {
            TransferMarketPanel.Open(flag, global::TransferMarketPanel.eTransferMarketType.NORMAL, true);
        }
    }

    //메인메뉴에서 운영 페이지로 이동한 뒤 바로 이벤트 시장 열기
    void DirectEventMarketBtnClick()
    {
        // Same sequence as DirectTransferMarketBtnClick, but the completion callback opens the
        // EVENT market.
        if( MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open() == true )
            return;

        closeMenu(CurPage);
        CurPage += 1;
        background.GetComponent<MainBackground>().isLock = false;
        background.GetComponent<MainBackground>().OnAfterChangePage((int)CurPage, ManageSceneLoadCompleteByDirectEvent);
        background.GetComponent<MainBackground>().setPage((int)CurPage, true);
    }

    /// <summary>
    /// Takes the current page down, then loads or reopens the market as EVENT.
    /// </summary>
    void ManageSceneLoadCompleteByDirectEvent(SubScene SubSceneInfo)
    {
        // 전적시장
        ShowCurPage(false);

        if (TransferMarketPanel == null)
        {
            SubSceneManager.Instance.AddSubSceneSubData(eSUBSCENE.TRANSFER_MARKET, global::TransferMarketPanel.eTransferMarketType.EVENT);
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TRANSFER_MARKET, MainSceneRootTrans,
                                                  LoadCompleteMarketEvt);
        }
        else
        {
            TransferMarketPanel.Open(true, global::TransferMarketPanel.eTransferMarketType.EVENT, true);
        }

        SetPopupMenuUnShow();
    }

    void LoadCompleteMarketEvt(SubScene SubSceneInfo)
    {
        SetPopupMenuUnShow();
    }

    //일정 메뉴(어차피 이제 종합 이벤트 윈도우입니다.)
    void ScheduleBtnClick()
    {
        // Closes menus and sends a server-date request, as OpenBuyGoldPage does, but with a
        // different list number.
        SetPopupMenuUnShow(); 

        CS_ServerDate serverdate = new CS_ServerDate();
        serverdate.list_num = 0;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(serverdate);
    }

    //클럽
    void ClubBtnClick()
    {
        // Only shows a notice box built from the two text keys.
        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_club_main", "ui_club_main_dev", null, null, false);
    }

    //메일함~
    void MailBtnClick()
    {
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        // Both limit-over boxes close before the mail panel opens.
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        ShowMail(true);

        SetPopupMenuUnShow();
    }

    /// <summary>
    /// Shows or hides mail over the current page; the MAIL sub scene loads only on a show while the
    /// panel is not set.
    /// </summary>
    void ShowMail(bool flag)
    {
       ShowCurPage(!flag);

        if (MailPanel == null)
        {
            if (flag == true)
            {
                SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MAIL, MainSceneRootTrans);
            }
        }
        else
        {
            MailPanel.Open(flag);
        }
    }

    //상점버튼
    void ShopBtnClick()
    {
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        // Passing false keeps the shop that was just toggled from being closed again by
        // SetPopupMenuUnShow.
        ShopSubMenu.Toggle();
        SetPopupMenuUnShow(false);
    }

    //도감
    void CollectionBtnClick()
    {
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);

        SetPopupMenuUnShow();

        // Only requests the collection list here.
        CS_CollectionList req = new CS_CollectionList();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    /// <summary>
    /// Same show-or-load pattern as ShowMail, for the COLLECTION sub scene.
    /// </summary>
    public void ShowCollection(bool flag)
    {
        ShowCurPage(!flag);

        if (CollectionPanel == null)
        {
            if (flag == true)
            {
                SubSceneManager.Instance.LoadSubScene(eSUBSCENE.COLLECTION, MainSceneRootTrans);
            }
        }
        else
        {
            CollectionPanel.Open(flag, false);
        }
    }

    //히로인 클릭
    void OnClickHeroine()
    {
        // The heroine entry comes from the click index, and its face is shown at once.
        Heroin Hr = SingletonBehaviour<DBManager>.Instance.GetHeroineByIdx(ref m_HeroineClickIdx);
        SetMainHeroinSprite(Hr.mc_illust_face);

        AudioClip HrVoice = CSoundManager.Instance.GetMentSoundAudioClip(Hr.snd_voice);
        // The string form is used for both calls because StopCoroutine by name only stops
        // coroutines that were started by name; this cancels a pending face reset from an earlier
        // click.
        StopCoroutine("ReturnHeroineFaceRoutine");
        CSoundManager.Instance.PlayMentSound(HrVoice);
        // The face reverts after the voice clip's length, in seconds.
        StartCoroutine("ReturnHeroineFaceRoutine", HrVoice.length);

        m_HeroineClickIdx++;
    }

    IEnumerator ReturnHeroineFaceRoutine(float sec)
    {
        // Waits for the given seconds, then restores the sprite with no face, which hides the
        // overlay.
        yield return new WaitForSeconds(sec);

        SetMainHeroinSprite();
    }

    /// <summary>
    /// The body sprite always comes from ResourceManager, with its atlas found by sprite name. The
    /// face is hidden for a null or empty name.
    /// </summary>
    public void SetMainHeroinSprite(string DefSprFaceName = null)
    {
        Singleton<ResourceManager>.Instance.SetHeroinBodySelenaInfo();
        string BodySprName = Singleton<ResourceManager>.Instance.GetHeroineBodySprName();

        UIAtlas atlas = SingletonBehaviour<HeroineAtlasManager>.Instance.GetAtlasByHeroineSprName(BodySprName);
        MainHeroine.atlas = atlas;
        MainHeroine.spriteName = BodySprName;
        MainHeroine.MakePixelPerfect();

        if (string.IsNullOrEmpty(DefSprFaceName) == true)
        {
            MainHeroineFace.gameObject.SetActive(false);
        }
        else
        {
            MainHeroineFace.gameObject.SetActive(true);

            UIAtlas faceatlas = null;

            // On the base body the requested face is used. Otherwise the face comes from
            // ManagementManager's body info, and DefSprFaceName only decides whether a face is
            // shown at all.
            bool bIsBaseSprName = Singleton<ResourceManager>.Instance.IsBaseHeroinBodySelenaInfo();
            if( bIsBaseSprName == true )
            {
                faceatlas = SingletonBehaviour<HeroineAtlasManager>.Instance.GetAtlasByHeroineSprName(DefSprFaceName);
                MainHeroineFace.atlas = faceatlas;
                MainHeroineFace.spriteName = DefSprFaceName;
                MainHeroineFace.MakePixelPerfect();
            }
            else
            {
                faceatlas = SingletonBehaviour<HeroineAtlasManager>.Instance.GetAtlasByHeroineSprName(Singleton<ManagementManager>.Instance.MainHeroinBodySelenaInfo.Sn_Face);
                MainHeroineFace.atlas = faceatlas;
                MainHeroineFace.spriteName = Singleton<ManagementManager>.Instance.MainHeroinBodySelenaInfo.Sn_Face;
                MainHeroineFace.MakePixelPerfect();
            }
        }
    }

    void NickNameBtnClick()
    {
        // Same action as the profile button.
        ProfileBtnClick();
    }

    /// <summary>
    /// Steps in the GACHA1 to GACHA9 range are moved to GACHA10, and then the current state's
    /// exception handling runs.
    /// </summary>
    void ExecuteExceptionTutorial()
    {
        // 가챠나 도감 도중에 복귀했을 때의 튜토리얼 처리


        if (TutorialManager.CreateInstance == false)
            return;

        if (TutorialManager.EndTutorial == true)
            return;

        // The state's value is read before the step change so it can be copied onto the new state
        // afterwards.
        object objVal = SingletonBehaviour<TutorialManager>.Instance.GetCurState().m_Value;

        eTutorialStep eCurrStep = (eTutorialStep)SingletonBehaviour<TutorialManager>.Instance.m_CurrentStep;
        // These range checks rely on the enum order of eTutorialStep. Any step from GACHA1 to
        // GACHA9 is moved to GACHA10, the last gacha step; this tutorial has no collection steps.
        if (eCurrStep >= eTutorialStep.STEP_GACHA1 && eCurrStep <= eTutorialStep.STEP_GACHA9)
        {
            SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
            SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep((int)eTutorialStep.STEP_GACHA10);
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().m_Value = objVal;
        }

        // The exception handling runs only when a current state exists after the step change.
        if (SingletonBehaviour<TutorialManager>.Instance.GetCurState() != null)
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ExecuteException();
        }
    }

    /// <summary>
    /// Initialize runs before the step is set, as on the direct step-1 start in Awake.
    /// </summary>
    private void ActTutorialStep(int nStep)
    {
        SingletonBehaviour<TutorialManager>.Instance.Initialize();
        SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(nStep);
    }

    
    public void ShowMatchRankingPopup(Chapter ChapterInfo)
    {
        // The popup is activated before SetPopup gets the chapter.
        m_MatchRankingPopup.gameObject.SetActive(true);
        m_MatchRankingPopup.SetPopup(ChapterInfo);
    }

    #endregion

    public void SetScreenCover(bool bEnable)
    {
        // ScreenCover is shown during league and quest open effects.
        ScreenCover.SetActive(bEnable);
    }

    /// <summary>
    /// Closes the card menu, passing false twice, and by default the shop. The Google Play bubble
    /// is always closed.
    /// </summary>
    public void SetPopupMenuUnShow(bool isIncludeShop=true)
    {
        CardManageSubMenu.Open(false, false);

        if (isIncludeShop)
        {
            ShopSubMenu.Open(false);
        }

        ShowGooglePlayBubble(false);
    }

    void OptionBtnClick()
    {
        // Closes menus and both limit-over boxes, then shows the option popup.
        SetPopupMenuUnShow();
        
        // 인벤토리 팝업이 떠있는 상태면 중복 팝업을 하지 않는다.
        MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Close(true);
        MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Close(true);
        
        ShowOptionInfoPopup();
    
    }

    public void ShowOptionInfoPopup()
    {
        // 이건 프리팹입니다.... ㅡㅡ;
        OptionPopup.m_Parent.SetActive(true);
        OptionPopup.ShowOptionPopup(true);
    }
    
    void TutorialAllReset()
    {
        // Only sends the reset request; this is the restart choice in Awake's tutorial box.
        CS_Tutorial_Reset req = new CS_Tutorial_Reset();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    public void SetShowParentBackGround(bool bShow)
    {
        ParentBackGround.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Rewrites the sprites only when day or night changed. By day, "sky_pm" becomes "sky". At
    /// night, "sky" becomes "sky_pm", and "sky_pm" also stays "sky_pm" because the suffix is
    /// removed before it is added again.
    /// </summary>
    void RefreshMainBackground()
    {
        bool bNight = Singleton<ResourceManager>.Instance.IsNight();
        if( m_IsNight == null || m_IsNight != bNight)
        {
            // 상태가 달라지면 BG들을 다 바꾼다
            m_IsNight = bNight;
            foreach ( UISprite spr in MainBackgroundSprs )
            {
                // Replace removes every "_pm" in the name, not only the one at the end.
                string SprName = spr.spriteName.Replace("_pm", string.Empty);

                if (bNight == true)
                {
                    SprName = SprName + "_pm";
                }
                
                spr.spriteName = SprName;
            }
        }
    }

    void OnClickBeginnerPackage()
    {
        // If the "_BEGIN_SET" flag exists, a notice is shown and ShowBeginnerPack is cleared, so
        // OnEnable keeps the button hidden later as well. Otherwise the buy box opens.
        if(Singleton<FlagManager>.Instance.IsExistFlag("_BEGIN_SET") == true)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_novicebox_package_buy", "ui_novicebox_contents_warning", null, null, false);
            SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.ShowBeginnerPack = false;
            BeginnerPackage.SetActive(false);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxBuyBeginnerPackage.Open();
        }
    }

    public void StartLeagueOpenEffect(GameListNORMAL gamelistnormal)
    {
        // Each call adds a new effect instance under ParentLeagueOpenEffect.
        m_LeagueOpenEffect = NGUITools.AddChild(ParentLeagueOpenEffect.gameObject, LeagueOpenEffectPrefab).GetComponent<LeagueOpenEffect>();
        m_LeagueOpenEffect.PlayLeagueOpenEffect(gamelistnormal, EndLeagueOpenEffect);

        // Screen touches and the back button are blocked until EndLeagueOpenEffect runs.
        SetScreenCover(true);

        AppBackButtonManager.Instance.Waiting = true;
    }

    void EndLeagueOpenEffect()
    {
        // Undoes the blocking set in StartLeagueOpenEffect and StartQuestOpenEffect, then tries
        // the lodge box.
        SetScreenCover(false);

        AppBackButtonManager.Instance.Waiting = false;

        LimitOverBoxCheckInventory();
    }

    public void StartQuestOpenEffect(GameListSPECIAL gamelist)
    {
        m_LeagueOpenEffect = NGUITools.AddChild(ParentLeagueOpenEffect.gameObject, LeagueOpenEffectPrefab).GetComponent<LeagueOpenEffect>();
        // Quest effects share the same end callback as league effects.
        m_LeagueOpenEffect.PlayQuestOpenEffect(gamelist, EndLeagueOpenEffect);

        SetScreenCover(true);

        AppBackButtonManager.Instance.Waiting = true;
    }

    void QuietDailyEventBtnClick()
    {
        // The button path passes false to the validity check and then calls EnableByButtonClick.
        if (m_QuietDailyEventPopup.IsValidShowDailyEvent(false))
        {
            m_QuietDailyEventPopup.gameObject.SetActive(true);
            m_QuietDailyEventPopup.EnableByButtonClick();
        }
    }

    void DailyEventBtnClick()
    {
        // Same button path as the quiet popup.
        if (m_DailyEventPopup.IsValidShowDailyEvent(false))
        {
            m_DailyEventPopup.gameObject.SetActive(true);
            m_DailyEventPopup.EnableByButtonClick();
        }
    }

    void ShowQuietDailyEventButton()
    {
        // QuietDailyLogin 정보가 있으면 QuietDaily Event 버튼을,
        // 없으면 DailyEvent 버튼을 표시한다.

        bool bQuietEvent = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin != 0;

        // Called from Start and on each entry to MAIN not made from Start; exactly one of the two
        // buttons ends up active.
        m_BtnDailyEvent.gameObject.SetActive(!bQuietEvent);
        m_BtnQuietDailyEvent.gameObject.SetActive(bQuietEvent);
    }
#endregion
}
