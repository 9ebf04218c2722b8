/*
 * Drives a numbered tutorial as a singleton. On each step change it destroys the current step's
 * TT_Common components, adds one component per table row with that step, named by the row's type,
 * and switches a state machine to the state named after the step. A background of four blocks
 * around a rectangular hole, plus a black panel clipped to the hole, covers the screen, and
 * FixedUpdate reapplies its last rectangle every physics tick. A step beyond the last table row's
 * step saves completion to the server and tears the whole system down, resetting static flags. A
 * lost tutorial match rebuilds user and rival card lists and restarts the match.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    /// <summary>
    /// Sent to the server as the step value once the tutorial is finished; NormalMatchReStart also
    /// passes it as the second argument of GetCardExceptionExtra for the extra MF card.
    /// </summary>
    public const int c_nCompleteStep = 10000;

    public const int c_nNewSponsor = 102;

    /// <summary>
    /// Level argument given to every GetCardExceptionExtra call when the user's restart lineup is
    /// built.
    /// </summary>
    const ushort c_nUserExtraLevel = 5;

    public const int c_nFirstMatchId = 10101;

    public const int c_nSecondMatchId = 10102;

    public const int c_nThirdMatchId = 10103;

    public const int c_nNewMatchId = 10201;

    public const int c_nChapterId = 1001;

    public const int c_nMatchId = 10101;

    public const int c_nFriendId = 90108;

    public const int c_nFriendLv = 1;

    public const string c_strFriendName = "ui_tutorial_dumy_character";

    public const int c_nFriendTeamRank = 1;

    public const int c_nExceptionStealId = 90102;

    public const int c_nExceptionPassId = 90104;

    public const int c_nExceptionShootId = 90106;

    // it is necessary at MenuMain instance
    static private bool m_bCreateInstance = false;
    /// <summary>
    /// Setting this hides the main menu's centre character while true. Turning it off on the main
    /// page refreshes notices, gift box and boss points, and restarts package notices on a review
    /// server. Turning it on stops the notice bubble. With no MenuMain instance, only the flag
    /// changes.
    /// </summary>
    static public bool CreateInstance
    {
        get { return m_bCreateInstance; }
        set
        {
            m_bCreateInstance = value;
            if (MenuMain.instance != null)
            {
                MenuMain.instance.centerMenuCharacter.SetActive(!value);
                if (value == false &&
                    MenuMain.instance.CurPage == eMAINPAGE.MAIN)
                {
                    MenuMain.instance.NoticeBubble.RefreshNoticeList();
                    MenuMain.instance.GiftBox.Refresh();
                    SingletonBehaviour<NetworkManager>.Instance.ReqBossPoint();
                    if(Singleton<OptionManager>.Instance.IsReviewServer)
                    {
                        MenuMain.instance.PackageNotice.StopAndReqInfo();
                    }
                }
                else if (value == true)
                {
                    MenuMain.instance.NoticeBubble.Stop();
                }
            }
        }
    }

    static public bool EndTutorial = false;

    public static int st_nEventChapterId = 1000;

    public static int st_nEventMatchId = 10000;

    static private CStateMachine<TutorialState> m_TutorialStateMachine;
    static public CStateMachine<TutorialState> TutorialStateMachine
    {
        get { return m_TutorialStateMachine; }
        set { m_TutorialStateMachine = value; }
    }

    /// <summary>
    /// Maps each step to its enum name; Message_ChangeStep passes that name to the state machine as
    /// the state to switch to.
    /// </summary>
    static private Dictionary<eTutorialStep, string> mStateMap;
    static private Dictionary<eTutorialStep, string> StateMap
    {
        get { return mStateMap; }
        set { mStateMap = value; }
    }

    // Current Objects
    public GameObject m_ParentCurObject;
    // Possible CollOff BackGround
    private GameObject m_PossibleBGObject;
    // Black MaskPanel
    private UIPanel m_BlackMaskPanel;
    private GameObject m_TitleBarObject;

    // Current Step
    public int m_CurrentStep = 0;

    private void Awake()
    {
        // Set before base.Awake, so the menu character is hidden and the notice bubble stopped as
        // the manager starts.
        CreateInstance = true;

        base.Awake();

        // Everything created here sits on layer 8. CurObjects carries its own UIPanel and holds
        // each step's objects and components.
        this.gameObject.layer = 8;
        m_ParentCurObject = new GameObject("CurObjects");
        m_ParentCurObject.transform.parent = this.transform;
        m_ParentCurObject.layer = 8;
        m_ParentCurObject.AddComponent<UIPanel>();

        var taMang = Instantiate(Resources.Load("Prefab/Tutorial/TutorialAtlasList")) as GameObject;
        taMang.transform.parent = this.transform;
        m_TutorialAtlasList = taMang.GetComponent<TutorialAtlasList>();

        CreatePossibleBG();
        // CreatePossibleBG activates the background through SetPossibleBG, so it is switched off
        // again until a step asks for it.
        DisablePossibleBG();

        CreateTitleBar();

        SetDefaultCard();

        TutorialStateMachine = new CStateMachine<TutorialState>(this.gameObject);
        CreateStateMap();

        Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMC((int)eSHOW_NEWLEAGUE_MC.TUTORIAL_CLEAR);

        // Stores team index 1 under the per-player PlayTeamIdx key, matching the SelectedTeamIdx
        // of 1 used when the tutorial match restarts.
        PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"), 1);
    }

    public void SetDefaultCard()
    {
        DefaultCard = (eDEFAULTCARD)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard;
    }

    public eDEFAULTCARD DefaultCard
    {
        get;
        set;
    }

    public bool SetKickOffWin
    {
        get;
        set;
    }

    public bool KickOffWin
    {
        get;
        set;
    }

    public int UserPlayerSpirits
    {
        get;
        set;
    }

    public int RivalPlayerSpirits
    {
        get;
        set;
    }

    public void Initialize()
    {
        // Re-attaches to an NGUI anchor, shows the step objects again and lets the current state,
        // if any, show itself.
        AttachNGUIAnchor();

        SetActiveCurrentObject(true);

        if (GetCurState() != null)
            GetCurState().ShowState(true);
    }

    public float TestDebug_PosX = 0.0f;
    public float TestDebug_PosY = 0.0f;
    public float TestDebug_Width = 100f;
    public float TestDebug_Height = 100f;

    /// <summary>
    /// While the background is shown, every physics tick rebuilds the possible area from the TestDebug fields. SetPossibleBG
    /// writes those fields too, so the last requested area keeps being reapplied.
    /// </summary>
    void FixedUpdate()
    {
        if (m_PossibleBGObject == null || !m_PossibleBGObject.activeSelf)
            return;
        Vector3 CenterPos = new Vector3(TestDebug_PosX, TestDebug_PosY, -100f);
        SetPossibleBG(CenterPos, TestDebug_Width, TestDebug_Height);
    }

    public void AttachNGUIAnchor()
    {
        // Only the first active anchor found is used; with none, the transform keeps its current
        // parent and position.
        UIAnchor[] Anchors = NGUITools.FindActive<UIAnchor>();
        if (Anchors.Length > 0)
        {
            this.transform.parent = Anchors[0].transform;
            this.transform.localPosition = Vector3.back * 200f;
            this.transform.localScale = Vector3.one;
        }
    }

    public void DetachNGUIAnchor()
    {
        this.transform.parent = null;
    }

    private void CreateStateMap()
    {
        StateMap = new Dictionary<eTutorialStep, string>();

        // Covers steps 0 to TT_MAX_STEP - 1. Any other step has no entry, so the indexer in
        // Message_ChangeStep throws KeyNotFoundException.
        for (int i = 0; i < (int)eTutorialStep.TT_MAX_STEP; ++i)
        {
            StateMap.Add((eTutorialStep)i, ((eTutorialStep)i).ToString());
        }
    }

    public TutorialState GetCurState()
    {
        return TutorialStateMachine.CurrentState;
    }

    // [ Add Needs ] ///////////////////////////////////////////////////////////
    private void CreatePossibleBG()
    {
        m_PossibleBGObject = Instantiate(Resources.Load("Prefab/Tutorial/Tutorial_PossibleBack")) as GameObject;
        m_PossibleBGObject.transform.parent = this.transform;
        m_BlackMaskPanel = m_PossibleBGObject.transform.Find("BlackMask").GetComponent<UIPanel>();

        // A zero-size hole: all four blocks close in on the centre, and the mask clip is
        // full-screen.
        SetPossibleBG(Vector3.zero, 0f, 0f);
    }

    private void CreateTitleBar()
    {
        m_TitleBarObject = Instantiate(Resources.Load("Prefab/Tutorial/TutorialTitleBar")) as GameObject;
        m_TitleBarObject.transform.parent = this.transform;
        m_TitleBarObject.transform.localPosition = (Vector3.up*300f) + (Vector3.back*2f);
        m_TitleBarObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
    }

    public void SetPossibleBG(Vector3 CenterPos, float fWidth, float fHeight)
    {
        // Writing the TestDebug fields first is what lets FixedUpdate keep reapplying this same
        // hole.
        TestDebug_PosX = CenterPos.x;
        TestDebug_PosY = CenterPos.y;
        TestDebug_Width = fWidth;
        TestDebug_Height = fHeight;

        m_PossibleBGObject.SetActive(true);
        // CenterPos
        m_PossibleBGObject.transform.localPosition = CenterPos;

        // Every block is placed with Block_Left's scale, so the hole edges land where wanted only
        // when all four blocks share that scale.
        float fBlockLeft_SclX = m_PossibleBGObject.transform.Find("Block_Left").localScale.x;
        float fBlockLeft_SclY = m_PossibleBGObject.transform.Find("Block_Left").localScale.y;
        float fDepth = -1f;
        
        // Left
        Vector3 vPos;
        // A block's centre sits half its own size plus half the hole away from the centre, so its
        // inner edge touches the hole. With block scale 2000 and width 200, the left block sits at
        // x = -1000 - 100 = -1100, so its right edge is at -100.
        vPos.x = -(fBlockLeft_SclX * 0.5f) - (fWidth*0.5f);
        vPos.y = 0f;
        vPos.z = fDepth;
        m_PossibleBGObject.transform.Find("Block_Left").localPosition = vPos;

        // Right
        vPos.x = (fBlockLeft_SclX * 0.5f)  + (fWidth*0.5f);
        vPos.y = 0f;
        vPos.z = fDepth;
        m_PossibleBGObject.transform.Find("Block_Right").localPosition = vPos;

        // Top
        vPos.x = 0f;
        vPos.y = (fBlockLeft_SclY * 0.5f ) + (fHeight*0.5f);
        vPos.z = fDepth;
        m_PossibleBGObject.transform.Find("Block_Top").localPosition = vPos;

        // Bottom
        vPos.x = 0f;
        vPos.y = -(fBlockLeft_SclY * 0.5f) - (fHeight*0.5f);
        vPos.z = fDepth;
        m_PossibleBGObject.transform.Find("Block_Bottom").localPosition = vPos;

        // clipRange is centre x, centre y, width, height. A hole with both sizes zero or less, or
        // at least 1140 by 640, gets a full 2560 by 1920 clip. Any other size clips the black mask
        // to exactly the hole, so (300, 0) falls through to a 300 by 0 clip.
        if (fWidth <= 0f && fHeight <= 0f)
        {
            m_BlackMaskPanel.clipRange = new Vector4(0f, 0f, 2560f, 1920f);
        }
        else if (fWidth >= 1140 && fHeight >= 640)
        {
            m_BlackMaskPanel.clipRange = new Vector4(0f, 0f, 2560f, 1920f);
        }
        else
        {
            m_BlackMaskPanel.clipRange = new Vector4(0f, 0f, fWidth, fHeight);
        }
    }
    /// <summary>
    /// Moves the hole without resizing blocks or clip. The TestDebug width and height stay as they
    /// were, so FixedUpdate reapplies the old size at the new centre.
    /// </summary>
    public void SetPossibleBG(Vector3 CenterPos)
    {
        TestDebug_PosX = CenterPos.x;
        TestDebug_PosY = CenterPos.y;

        m_PossibleBGObject.SetActive(true);
        // CenterPos
        m_PossibleBGObject.transform.localPosition = CenterPos;
    }
    public void DisablePossibleBG()
    {
        m_PossibleBGObject.SetActive(false);
    }

    public void SetActiveCurrentObject(bool bActive)
    {
        m_ParentCurObject.SetActive(bActive);

        // Activating the step objects also enables the black mask when an active step object
        // carries a TT_Arrow. Deactivating never touches the mask.
        if (bActive == true)
        {
            TT_Arrow comp = m_ParentCurObject.GetComponentInChildren<TT_Arrow>();
            if (comp != null)
            {
                SetShowBlackMaskPanel(true);
            }
        }
    }

    // [ Change Step ] /////////////////////////////////////////////////////////
    public void SetNextStep()
    {
        // Steps are consecutive integers; whether the next one has table rows is not checked here.
        int nNextStep = m_CurrentStep + 1;
        SetTutorialStep(nNextStep);
    }

    public void SetTutorialStep(int nStep)
    {
        m_CurrentStep = nStep;
        Message_ChangeStep(m_CurrentStep);
    }

    private void Message_ChangeStep(int nChangeStep)
    {
        // The table's last row marks the end. A step beyond its TT_Step saves completion, tears
        // the system down, plays the promo prompt and sends tracking events instead of changing
        // state.
        Tutorial tTutorialTable = SingletonBehaviour<DBManager>.Instance.GetTutorialListData(SingletonBehaviour<DBManager>.Instance.MaxTutorialListCount() - 1);
        if (m_CurrentStep > tTutorialTable.TT_Step)
        {
            SetSaveCompleteTutorial();
            AllClearTutorialSystem();
            if (MenuMain.instance != null)
            {
                MenuMain.instance.SetMainHeroinSprite(null);
                MsgBoxManager.Instance.MsgBoxYN.OpenPlayPromoMovie();
            }
            AdXTracking.SendAdXEvent(Util.ADX_CLIENT_ID, "Tutorial_SC", string.Empty, string.Empty);
            Singleton<PartytrackManager>.Instance.SendEventClearTutorial();
            return;
        }

        // ProcTutorial reads m_CurrentStep, already set by SetTutorialStep, so the new step's
        // components exist before the state machine switches.
        ProcTutorial();

        m_CurrentStep = nChangeStep;
        m_TutorialStateMachine.ChangeState(StateMap[(eTutorialStep)nChangeStep]);
    }

    public void ProcTutorial()
    {
        // Also returns components on CurObjects itself, where every step component is added.
        // Destroy takes effect only after the current frame, so old and new components coexist
        // briefly.
        TT_Common[] arrTT_Common = m_ParentCurObject.GetComponentsInChildren<TT_Common>();
        foreach (TT_Common TT_Com in arrTT_Common)
        {
            Destroy(TT_Com);
        }

        for (int i = 0; i < SingletonBehaviour<DBManager>.Instance.MaxTutorialListCount(); ++i)
        {
            Tutorial tTutorialTable = SingletonBehaviour<DBManager>.Instance.GetTutorialListData(i);
            if (tTutorialTable.TT_Step != m_CurrentStep) continue;

            m_CurrentStep = tTutorialTable.TT_Step;
            // AddComponent by string resolves the class named after the row's TT_Type. Each
            // matching row adds its own component, so a step with three rows gets three
            // components, each started at once.
            TT_Common comp = m_ParentCurObject.AddComponent(tTutorialTable.TT_Type.ToString()) as TT_Common;
            comp.SetTutorialData(tTutorialTable);
            comp.StartComponent();
        }
    }

    public bool IsState(eTutorialStep eStep)
    {
        // Compares the enum's integer value with the stored step number.
        return ((int)eStep == m_CurrentStep);
    }

    public GameObject GetObject(string strName)
    {
        GameObject Obj = null;
        // Searches only direct children of CurObjects; the first name match wins, and null means
        // none.
        for (int i = 0; i < m_ParentCurObject.transform.childCount; i++)
        {
            Obj = m_ParentCurObject.transform.GetChild(i).gameObject;
            if (string.Equals(strName, Obj.name))
            {
                return Obj;
            }
        }

        return null;
    }

    private void SetSaveCompleteTutorial()
    {
        CS_Tutorial vPacket = new CS_Tutorial();
        // The server learns of completion only through this fixed value, not the last step's
        // number.
        vPacket.value = c_nCompleteStep;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(vPacket);
    }
    // [ Clear ] ///////////////////////////////////////////////////////////////
    public void ClearCurrentObject()
    {
        foreach (Transform ttChild in m_ParentCurObject.transform)
        {
            // Destroy is deferred to the end of the frame, so renaming first keeps GetObject from
            // finding the dying object under its old name meanwhile.
            ttChild.gameObject.name = (ttChild.gameObject.name + "(Delete)");
            Destroy(ttChild.gameObject);
        }
    }

    public void ClearTutorialData()
    {
        StateMap.Clear();
    }

    public void AllClearTutorialSystem()
    {
        ClearCurrentObject();
        // The step's TT_ components' OnDisable ask for the manager: they run while it still stands.
        SetActiveCurrentObject(false);
        ClearTutorialData();
        // Destroy takes effect only after this frame, so the resets below still run. Clearing the
        // static flags and the singleton reference lets a later TutorialManager start from
        // scratch, and setting CreateInstance false triggers the main menu refresh.
        Destroy(SingletonBehaviour<TutorialManager>.Instance.gameObject);
        Destroy(this);

        EndTutorial = false;
        CreateInstance = false;
        m_TutorialStateMachine = null;
        SingletonBehaviour<TutorialManager>.s_Instance = null;

        Singleton<BeginnerManager>.Instance.CreateBattleInfoArrow();
    }

    public void ExceptionEventMatchTutorial()
    {
        // The restart callback runs only when the player confirms the notice box.
        MsgBoxManager.Instance.MsgBoxNotice.Open(EventMatchReStart, "ui_tutorial_lose_title", "ui_tutorial_lose", "ui_tutorial_lose_rechallenge", null, false);
    }

    void EventMatchReStart()
    {
        // Goes back to the first event-match step through the normal step change, which rebuilds
        // that step's components.
        SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep((int)eTutorialStep.STEP_EVENTMATCH1);
    }

    public void ExceptionNormalMatchTutorial()
    {
        MsgBoxManager.Instance.MsgBoxNotice.Open(NormalMatchReStart, "ui_tutorial_lose_title", "ui_tutorial_lose", "ui_tutorial_lose_rechallenge", null, false);
    }

    void NormalMatchReStart()
    {
        // Rebuilds the first tutorial match from formation 1 and its ace.
        m_TeamFormation = Singleton<TeamFormationManager>.Instance.GetFormation(1);
        m_AceCard = m_TeamFormation.Ace;

        m_Chapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(c_nChapterId);
        m_Match = SingletonBehaviour<DBManager>.Instance.GetGameMatch(c_nFirstMatchId);

        // One list per playing position, indexed by eChPosition value minus one. The fixed counts
        // 3, 3, 3, 1 give ten cards, and arOnePositionCount holds four counts, so at most four
        // lists can be filled.
        m_UserPosInvenCardList = new List<InvenCard>[(int)eCHARACTER_POSITION.MAX - 1];
        int[] arOnePositionCount = { 3, 3, 3, 1 };
        for (int i = 0; i < ((int)eCHARACTER_POSITION.MAX - 1); ++i)
        {
            m_UserPosInvenCardList[i] = new List<InvenCard>();
            for (int j = 0; j < arOnePositionCount[i]; ++j)
            {
                m_UserPosInvenCardList[i].Add(m_TeamFormation.GetCardExceptionExtra((eChPosition)(i + 1), j, c_nUserExtraLevel));
            }
        }

        // The eleventh card is the first friend's card, added to the list of the friend's own
        // position. Without friends, it is an MF card from the formation. Whichever list reaches
        // four cards picks the formation in CreateUserCards.
        if (Singleton<FriendListManager>.Instance.FriendList.Count > 0)
        {
            FriendInfo friend = Singleton<FriendListManager>.Instance.FriendList[0];
            int nIdx = ((int)(friend.CardInfo.CharInfo.Ch_Position) - 1);

            m_UserPosInvenCardList[nIdx].Add(friend.CardInfo);
        }
        else
        {
            eChPosition eCharPos = eChPosition.MF;
            m_UserPosInvenCardList[(int)eCharPos - 1].Add(m_TeamFormation.GetCardExceptionExtra(eCharPos, c_nCompleteStep, c_nUserExtraLevel));
        }
        CreateUserCards();
        CreateRivalCards();

        // The start request names only the match; friend and team ids go out as 0.
        CS_MatchStart cs = new CS_MatchStart();
        cs.match_id = m_Match.match_id;
        cs.friend_sid = 0;
        cs.team_id = 0;

        Singleton<BattleInfo>.Instance.SelectedTeamIdx = 1;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cs);

        // Removes the step objects and detaches from the anchor so the overlay is not parented to
        // the menu during the match.
        SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
        SingletonBehaviour<TutorialManager>.Instance.DetachNGUIAnchor();
    }

    private TeamFormation m_TeamFormation;

    private List<InvenCard>[] m_UserPosInvenCardList;

    private void CreateUserCards()
    {
        m_arUserCardList = new ArrayList();
        for (int i = 0; i < m_UserPosInvenCardList.Length; ++i)
        {
            for (int j = 0; j < m_UserPosInvenCardList[i].Count; ++j)
            {
                Card card = new Card();
                card.data = m_UserPosInvenCardList[i][j];
                // The ace is found by comparing each card with the formation's ace using ==.
                if (card.data == m_AceCard)
                    card.isAce = true;

                // The GK list is flagged as keeper and given the DF skill-effect position; every
                // other list uses its own index as the skill-effect position.
                if (i == (int)eCHARACTER_POSITION.GK)
                    card.IsGK = true;

                card.eSkillEffPos = (eSKILL_EFF_POS)i;
                if (i == (int)eCHARACTER_POSITION.GK)
                    card.eSkillEffPos = eSKILL_EFF_POS.DF;

                m_arUserCardList.Add(card);
            }
        }
        // The first list holding four cards picks the formation. If none holds four,
        // m_eFormationType keeps whatever value it held before.
        if (m_UserPosInvenCardList[0].Count == 4)
            m_eFormationType = FormationType.f334;
        else if (m_UserPosInvenCardList[1].Count == 4)
            m_eFormationType = FormationType.f343;
        else if (m_UserPosInvenCardList[2].Count == 4)
            m_eFormationType = FormationType.f433;
        Singleton<BattleInfo>.Instance.SetPlayerCards(m_arUserCardList, m_eFormationType);
        Singleton<BattleInfo>.Instance.SetMatchData(eCONTENT.NORMAL, eCHAPTER.NORMAL, m_Chapter, m_Match, (eWEATHER)m_Match.match_weather, m_Match.match_background);
    }

    private InvenCard m_AceCard;

    private FormationType m_eFormationType;
    private Chapter m_Chapter;
    private Match m_Match;

    private ArrayList m_arUserCardList;
    private ArrayList m_arRivalCardList;

    private void CreateRivalCards()
    {
        // Sixteen slots in rows of four: forwards, midfielders, defenders, then the keeper
        // followed by three zeros. Id 0 marks an empty slot.
        int[] arrMatchPlayer = new int[]{m_Match.match_player_f1, m_Match.match_player_f2, m_Match.match_player_f3, m_Match.match_player_f4,
                                         m_Match.match_player_m1, m_Match.match_player_m2, m_Match.match_player_m3, m_Match.match_player_m4,
                                         m_Match.match_player_d1, m_Match.match_player_d2, m_Match.match_player_d3, m_Match.match_player_d4,
                                         m_Match.match_player_g, 0, 0, 0};

        int[] arrMatchPlayerLv = new int[]{m_Match.match_player_f1_lv, m_Match.match_player_f2_lv, m_Match.match_player_f3_lv, m_Match.match_player_f4_lv,
                                           m_Match.match_player_m1_lv, m_Match.match_player_m2_lv, m_Match.match_player_m3_lv, m_Match.match_player_m4_lv,
                                           m_Match.match_player_d1_lv, m_Match.match_player_d2_lv, m_Match.match_player_d3_lv, m_Match.match_player_d4_lv,
                                           m_Match.match_player_g_lv, 0, 0, 0};

        int[] arrOnePositionCount = new int[4];
        // Counts the filled slots in each row; the keeper row counts 1 when a keeper id is set.
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                if (arrMatchPlayer[(i * 4) + j] != 0)
                    arrOnePositionCount[i]++;
            }
        }

        FormationType eFormationType;
        // A full row of four picks the formation, checking forwards first and then midfielders;
        // anything else is f433.
        if (arrOnePositionCount[0] == 4)
        {
            eFormationType = FormationType.f334;
        }
        else if (arrOnePositionCount[1] == 4)
        {
            eFormationType = FormationType.f343;
        }
        else
        {
            eFormationType = FormationType.f433;
        }
        
        // Remaining places per row, seeded from the row counts; entries past the fourth stay zero.
        int[] arrPositionCnt = new int[11];
        arrOnePositionCount.CopyTo(arrPositionCnt, 0);
        
        m_arRivalCardList = new ArrayList();
        int nPositionIdx = 0;
        for (int i = 0; i < arrMatchPlayer.Length; ++i)
        {
            if (arrMatchPlayer[i] == 0) continue;
            Card card = new Card();
            // Each rival gets a fresh handle from HandleGenerator plus its table id and level,
            // with every other field zero, null or false.
            InvenCard data = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), arrMatchPlayer[i], (ushort)arrMatchPlayerLv[i],
                                          0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false);
            card.data = data;
            // Ace and keeper flags come from matching the player id with the match's ace and
            // keeper ids.
            if (arrMatchPlayer[i] == m_Match.match_player_ace)
            {
                card.isAce = true;
            }
            if (arrMatchPlayer[i] == m_Match.match_player_g)
            {
                card.IsGK = true;
            }

            // Each filled slot uses one place in the current row; dropping below zero moves to the
            // next row and charges that row instead. With counts 3, 3, 4, 1, the fourth player
            // takes row 0 to -1, then moves to row 1 and leaves it at 2.
            arrPositionCnt[nPositionIdx]--;
            if (arrPositionCnt[nPositionIdx] < 0)
            {
                nPositionIdx++;
                arrPositionCnt[nPositionIdx]--;
            }

            card.eSkillEffPos = (eSKILL_EFF_POS)nPositionIdx;
            // The keeper's line index maps onto GK and is remapped to DF.
            if (card.eSkillEffPos == eSKILL_EFF_POS.GK)
                card.eSkillEffPos = eSKILL_EFF_POS.DF;

            m_arRivalCardList.Add(card);
        }
        arrPositionCnt = null;

        Singleton<BattleInfo>.Instance.SetRivalCards(m_arRivalCardList, eFormationType);
    }

    public TutorialAtlasList m_TutorialAtlasList;

    public void ReqSendSaveStep()
    {
        // Adds a TT_Save component outside the table rows and starts it immediately, without
        // changing the current step.
        TT_Save comp = m_ParentCurObject.AddComponent("TT_Save") as TT_Save;
        comp.StartComponent();
    }

    public void SetSkipStep()
    {
        ClearCurrentObject();

        // Looks for the first row, in table order, after the current step whose type is
        // TT_SkipStepEnd. If no such row exists, nSkipStep stays 0 and the tutorial restarts from
        // step 0.
        int nSkipStep = 0;
        for (int i = 0; i < SingletonBehaviour<DBManager>.Instance.MaxTutorialListCount(); ++i)
        {
            Tutorial tTutorialTable = SingletonBehaviour<DBManager>.Instance.GetTutorialListData(i);
            if (tTutorialTable.TT_Step <= m_CurrentStep) continue;
            if (tTutorialTable.TT_Type != eTT_Type.TT_SkipStepEnd) continue;
            nSkipStep = tTutorialTable.TT_Step;
            break;
        }

        SetTutorialStep(nSkipStep);
    }

    public void SetShowBlackMaskPanel(bool bShow)
    {
        // Toggles only the panel component; the black mask object and its clip range are left as
        // they are.
        m_BlackMaskPanel.enabled = bShow;
    }
}
