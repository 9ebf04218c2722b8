using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial as the main scene starts it after a login (MainSceneFixture): a new player's whole run, as the
// server stand-in as started gives it, from the starter choice through the talks, the event match, the first
// formation, the first match through the match list, the enchant, the second match, the manager, the third
// match, the missions, the scouting to the end, each step saved as its row says and each match's steps played
// as the tutorial points; the resume from a saved step, the restart, the skip buttons, the beginner's guide
// arrow; then the rules they rest on. The steps' rows are the Tutorials / Tutorial2s tables (man's and woman's).
public class TutorialTests : MainSceneFixture
{
    static TutorialManager Tutorial { get { return SingletonBehaviour<TutorialManager>.Instance; } }

    static string State { get { return TutorialManager.TutorialStateMachine.CurrentState.GetType().Name; } }

    /// <summary>The frames a talk in a match is read before its touch (2.5 s): the battle's intro and kick-off play on
    /// meanwhile, the cards' bars start at the step after the talks, so the first to act depends on how long they are read.</summary>
    const int c_nReadFrames = 75;

    /// <summary>Touches the screen of the current step (its TT_TouchScreen's TP_TouchScreen).</summary>
    static void Touch()
    {
        TP_TouchScreen touch = Tutorial.m_ParentCurObject.GetComponentInChildren<TP_TouchScreen>();
        Assert.NotNull(touch);
        Assert.True(UICamera.Click(touch.gameObject));                  // its button message: ScreenTouch
        Engine.Frame();
    }

    /// <summary>Opens a sub-scene by the given button until it stands (its card list's page of slots: the host's).</summary>
    static void WithListPage(Action open, Func<bool> loaded)
    {
        open();
        Assert.True(Until(loaded));
    }

    static System.Collections.Generic.List<CardListUIContent> OpenCardManage(Action click)
    {
        WithListPage(click, () => CardManageMain.Instance != null && CardManageMain.Instance.IsStarted);
        return CardManageMain.Instance.m_CardListUI.m_CardContentList;
    }

    static CardListUIContent Slot(System.Collections.Generic.List<CardListUIContent> page, BasicCard card)
    {
        return page.Single(c => c.CardInfo != null && c.CardInfo.Handle == card.iHandle);
    }

    /// <summary>Back to the main scene through the loading scene, as the program goes back after a match.</summary>
    void BackToMain()
    {
        MenuMain before = MenuMain.instance;
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
        Assert.True(Until(() => MenuMain.instance != null && !ReferenceEquals(MenuMain.instance, before)));
        Engine.Frame();
    }

    /// <summary>The asked commands a match's steps got (each step's first click).</summary>
    static void EachStepGot(System.Collections.Generic.Dictionary<eTutorialStep, string> asked, System.Collections.Generic.Dictionary<eTutorialStep, string> clicked, params eTutorialStep[] steps)
    {
        foreach (eTutorialStep step in steps) Assert.Equal(step + " " + asked[step], step + " " + (clicked.TryGetValue(step, out string c) ? c : "none"));
    }

    /// <summary>Waits for the league opening effect's end (its screen cover takes no tap while it plays).</summary>
    static void LeagueOpened()
    {
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<LeagueOpenEffect>() == null, 20));
    }

    static GameListNORMAL LeagueList { get { return MenuMain.instance.gameList.transform.Find("NORMAL").GetComponent<GameListNORMAL>(); } }

    /// <summary>The battle page's first league (the tutorial's chapter) in the league list, once shown.</summary>
    static MenuChapterListItem FirstLeague()
    {
        MenuChapterListItem chapter = null;
        Assert.True(Until(() => (chapter = LeagueList.DragPanel.mList.OfType<MenuChapterListItem>().FirstOrDefault(c => c.gameObject.activeSelf && c.m_ChapterInfo != null && c.m_ChapterInfo.Key == TutorialManager.c_nChapterId)) != null, 20));
        LeagueOpened();
        return chapter;
    }

    [Fact]
    public void NewPlayersTutorialRunsFromTheStarterToItsEndAsTheTutorialPoints()
    {
        // A new guest, the server stand-in as started: nothing but what its answers give.
        NetworkManager.Instance.IsActivated = true;                     // online, as the login scene leaves it (LoginManager.m_IsOnline)
        EnterMain();
        SingletonBehaviour<ThumbnailAtlasManager>.Instance.StartLoadAtlas();      // as the loading scene after the login
        Assert.True(TutorialManager.CreateInstance);
        Assert.Equal("STEP_CHARACTER_SEL", State);
        Assert.Equal(1, Tutorial.m_CurrentStep);
        ChoosesTheStarter();
        TalksToTheEventMatch();
        PlaysTheEventMatch();
        PlacesTheFirstFormation();
        PlaysTheFirstMatch();
        EnchantsTheAce();
        PlaysTheSecondMatch();
        SetsTheTrainer();
        PlaysTheThirdMatch();
        SeesTheLeagueAndTheMissions();
        Scouts();
        // The last talks: the tutorial complete (10000) on the server, the main menu back with the guide arrow.
        Touch();
        Assert.Equal("STEP_END_TUTORIAL2", State);
        Touch();
        Assert.True(Until(() => Me.Tutorial == TutorialManager.c_nCompleteStep));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_DISPLAY)));           // the main menu is back: its notices
        Assert.Equal("BeginnerArrow", Singleton<BeginnerManager>.Instance.BattleArrowObject?.name);
        Engine.Run(5);                                                   // the manager's destroy: no tutorial again
        Assert.False(TutorialManager.CreateInstance);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialManager>());
        Assert.DoesNotContain(m_Errors, e => e.Contains("STEP_") || e.Contains("Tutorial") || e.Contains("CTeamInfo"));   // each goal closes the team info's popup
        Singleton<ManagementManager>.Instance.SetSlot(eChPosition.TR, eManagerType.MAIN, 0);   // the slots outlive the test
    }

    /// <summary>The starter's choice: the left starter's button, its info slid in (the button turned back), then its start button.</summary>
    void ChoosesTheStarter()
    {
        TP_CharacterSelect select = Tutorial.m_ParentCurObject.GetComponentInChildren<TP_CharacterSelect>();
        UIButtonMessage main = select.m_ParentLeft.Find("BtnMainLeft").GetComponent<UIButtonMessage>();
        UICamera.Click(main.gameObject);
        Assert.True(Until(() => main.functionName == "BackBtnClick"));
        Assert.DoesNotContain(m_Errors, e => e.Contains("TP_CharacterSelect"));     // its starters' rows shown
        UICamera.Click(select.m_ParentLeftInfo.Find("BtnLeftSelect").gameObject);

        Assert.True(Until(() => Me.Tutorial == 2));               // step 2's TT_Save
        Assert.Equal(1, Me.DefaultCard);
        // The left side's starting members joined (the choice screen's four), its main card in the first team's midfield.
        Assert.Equal(new[] { 10101, 10121, 10122, 40181 }, Me.Cards.Select(c => c.iId));
        Assert.True(Until(() => Singleton<TeamFormationManager>.Instance.GetFormation(1).GetCard(eChPosition.MF, 1) != null));
        Assert.Equal(10101, Singleton<TeamFormationManager>.Instance.GetFormation(1).GetCard(eChPosition.MF, 1).ID);
        Assert.Equal(eDEFAULTCARD.MAN, Tutorial.DefaultCard);
        Assert.Equal("STEP_TALK1", State);
        while (Tutorial.m_CurrentStep < 5) Touch();                   // its first talks, step 4 saved
        Assert.True(Until(() => Me.Tutorial == 4));
    }

    /// <summary>The talks (5-51) touched; STEP_EVENTMATCH1 (52) saves itself and asks for the event match.</summary>
    void TalksToTheEventMatch()
    {
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_EVENTMATCH1) Touch();
        Assert.Equal("STEP_EVENTMATCH1", State);                   // its own Awake asks for the event match
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_EVENTMATCH1));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START) && Engine.SceneRequests.Contains("team_preview")));
        Assert.Equal(TutorialManager.st_nEventMatchId, Singleton<BattleInfo>.Instance.BattleMatch.match_id);
    }

    /// <summary>The event match's steps (53-75) in the Battle scene to its end, saved; back in main its next talks.</summary>
    void PlaysTheEventMatch()
    {
        EnterBattle();
        Assert.Equal(300, Singleton<BattleInfo>.Instance.UserPlayer.BattleSpirits);             // step 52's TT_Spirits
        Assert.Same(Singleton<BattleInfo>.Instance.UserPlayer, BattlePlayManager.Instance.BallOwnCard.m_Owner);   // its TT_KickOffWin
        var asked = new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_EVENTMATCH3_1, "KickOffPassCommandClick" }, { eTutorialStep.STEP_EVENTMATCH4_1, "SkillCommandClick" },
            { eTutorialStep.STEP_EVENTMATCH5_3, "AttackCommandClick" }, { eTutorialStep.STEP_EVENTMATCH6_7, "SkillCommandClick" } };
        var seen = PlayTutorialMatch(asked, eTutorialStep.STEP_EVENTMATCH7, out var clicked);
        Assert.Equal(Enumerable.Range(53, 23).Select(n => ((eTutorialStep)n).ToString()), seen.Take(23));   // each battle step in turn
        EachStepGot(asked, clicked, asked.Keys.ToArray());
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_EVENTMATCH7));        // its TT_Save
        BackFromTheMatch(() => SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN);
        InMain();
        // In main the tutorial goes on past the match: its next step, saved; the match opened the first league's first.
        Assert.Equal((int)eTutorialStep.STEP_TALK_2_1, Tutorial.m_CurrentStep);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_TALK_2_1));
        Assert.Equal(new[] { TutorialManager.c_nFirstMatchId }, Me.Matches.Select(m => m.MatchId));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_FORMAION4) Touch();   // its talks, to the formation's
    }

    /// <summary>The card menu's formation tab: the card the step points at (the man's fighter, STEP_FORMATION.cs:122)
    /// into MF1; then back to the main menu, the team kept on the server.</summary>
    void PlacesTheFirstFormation()
    {
        Engine.Call(MenuMain.instance, "OnClickCardManage", null, out bool found);     // the card menu
        Touch();
        Assert.Equal("STEP_FORMAION6", State);
        var page = OpenCardManage(() => Engine.Call(MenuMain.instance.CardManageSubMenu, "FormationBtnClick", null, out found));
        FormationTap tap = UnityEngine.Object.FindObjectOfType<FormationTap>();
        Touch();
        Assert.Equal("STEP_FORMAION8", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_FORMAION8));
        BasicCard fighter = Me.Cards.Single(c => c.iId == 10121);
        Engine.Call(tap, "OnClickListContent", Slot(page, fighter), out found);
        Assert.Equal("STEP_FORMAION9", State);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_FORMAION14) Touch();
        Engine.Call(tap, "OnClickContent", tap.m_Grid.transform.Find("1/MF1").gameObject, out found);
        Assert.Equal("STEP_FORMAION15", State);
        Assert.Same(Singleton<Inventory>.Instance.GetCard(fighter.iHandle), Singleton<TeamFormationManager>.Instance.GetFormation(1).GetCard(eChPosition.MF, 1));
        Engine.Call(UnityEngine.Object.FindObjectOfType<CardManageMain>(), "OnClickPrevSceneBtn", null, out found);
        Assert.Equal("STEP_MATCH1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_FORMAION15 && Me.Teams[0].iCardHandle[4] == fighter.iHandle));
    }

    /// <summary>The first match found in the match list (the battle page, the league button, the new league, its
    /// first match), played as the tutorial asks (steps 141-162); its win gives the match's drop, a trainer.</summary>
    void PlaysTheFirstMatch()
    {
        Touch();
        Engine.Call(MenuMain.instance, "LeftArrowClick", null, out bool found);      // to the match page
        Touch();
        Assert.Equal("STEP_MATCH4", State);
        MenuMain main = MenuMain.instance;
        Engine.Call(main.gameContents.GetComponent<MenuContents>(), "onButtonPress_0", main.gameContents.transform.Find("ContentButton_0").gameObject, out found);
        Assert.Equal("STEP_MATCH5", State);
        Engine.Call(FirstLeague(), "ItemClick", null, out found);           // the new league's opening effect shows it
        Assert.Equal("STEP_MATCH6", State);
        MenuMatchListItem match = LeagueList.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem0").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => match.m_MatchInfo != null));
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH6_1", State);
        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH7);
        Assert.Equal("STEP_MATCH8", State);
        Assert.Same(Tutorial.transform.parent, main.AnchorTrans);
        StartTheMatch(main);
        Assert.Equal(eSCENE.BATTLE, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);   // SC_MatchStart: OnGameStart
        Assert.Null(Tutorial.transform.parent);                            // detached, to outlive the main scene

        EnterBattle();
        // The rival's midfielders (10406, slow, barely stealing) each try the ball once and keep little of their HP from
        // the owner's hit back: the player keeps the ball to STEP_MATCH11_12, whose attack beats them, up front.
        var asked = new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH10_1, "KickOffPassCommandClick" }, { eTutorialStep.STEP_MATCH11_1, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH11_4, "PassCommandClick" }, { eTutorialStep.STEP_MATCH11_7, "PassCommandClick" },
            { eTutorialStep.STEP_MATCH11_8, "SkillCommandClick" }, { eTutorialStep.STEP_MATCH11_12, "AttackCommandClick" },
            { eTutorialStep.STEP_MATCH11_15, "ShootCommandClick" } };
        var seen = PlayTutorialMatch(asked, eTutorialStep.STEP_MATCH12, out var clicked);
        Assert.Equal(Enumerable.Range(141, 19).Select(n => ((eTutorialStep)n).ToString()), seen.Take(19));
        EachStepGot(asked, clicked, asked.Keys.ToArray());
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        MsgBoxYN_ReqFriendBehaviour request = PopupPanelManager.Instance.MsgBoxReqFriend;   // the helper's friend request, closed
        BackFromTheMatch(() => (request.gameObject.activeSelf ? Engine.Call(request, "OnClickCloseBtn", null, out bool f) : null) == null && Tutorial.m_CurrentStep > (int)eTutorialStep.STEP_MATCH13);
        Assert.Equal("STEP_MATCH14", State);
        Touch();                                                            // its home: step 162 saved, back to main
        InMain();
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH15));   // its last step, saved
        Assert.Equal("STEP_MATCH15", State);
        // The server: the match won, the league's next open, the match's drop given (Matchs' box: the trainer 50201).
        Assert.Equal(new[] { "10101:1", "10102:0" }, Me.Matches.Select(m => m.MatchId + ":" + m.MatchStatus));
        Assert.Contains(Singleton<Inventory>.Instance.Cards.Values, c => c.ID == 50201);
        Touch();
        Assert.Equal("STEP_ENCHANT1", State);                                  // the next part's start, saved
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_ENCHANT1));
    }

    /// <summary>The card menu's enchant tab: the team's ace as the base (its popup's select), the card the step points at
    /// as the material (the list's first neither in the team nor a manager, STEP_ENCHANT10: 40181), then enchant: the
    /// base gains what the tab showed as expected.</summary>
    void EnchantsTheAce()
    {
        MenuMain main = MenuMain.instance;
        Touch();
        Engine.Call(main, "OnClickCardManage", null, out bool found);            // the card menu
        Touch();
        Assert.Equal("STEP_ENCHANT4", State);
        var page = OpenCardManage(() => Engine.Call(main.CardManageSubMenu, "EnchantBtnClick", null, out found));
        EnchantTap tap = UnityEngine.Object.FindObjectOfType<EnchantTap>();
        Touch();
        BasicCard ace = Me.Cards.Single(c => c.iId == 10121), mat = Me.Cards.Single(c => c.iId == 40181);
        Assert.Equal(50, ace.iExp);                                             // the first match's win: its row's match_exp to each of the team
        Engine.Call(tap, "OnClickListContentForSelectBase", Slot(page, ace), out found);
        Touch();
        Engine.Call(tap, "OnSelectListContentAsBase", Slot(page, ace), out found);
        Touch();
        Engine.Call(tap, "OnClickListContentForSelectMat", Slot(page, mat), out found);
        Touch();
        Assert.Equal("STEP_ENCHANT12", State);
        int expected = tap.ExpectedExp;
        Engine.Call(tap, "OnClickEnchantBtn", null, out found);
        Assert.Equal("STEP_ENCHANT13", State);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_ENCHANT) && Tutorial.m_ParentCurObject.activeSelf));   // shown again after the result
        // (100 + 10) * 1 exp of the level-1 material, * 1.5 of the same element: 165, a level up.
        Assert.Equal(165, expected);
        Assert.Equal("215 2", Me.Cards.Where(c => c.iHandle == ace.iHandle).Select(c => c.iExp + " " + c.iLv).Single());
        Assert.Equal(2, Singleton<Inventory>.Instance.GetCard(ace.iHandle).Lv);
        Touch();
        Engine.Call(UnityEngine.Object.FindObjectOfType<CardManageMain>(), "OnClickPrevSceneBtn", null, out found);
        Touch();
        Assert.Equal("STEP_MATCH_3_1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_3_1));
    }

    /// <summary>The league's next match (10102) played as the tutorial points (steps 187-200): the rival kicks off (step
    /// 186's row); the player's first turn defends, where the step points at the steal; the stealer goes on up front with
    /// the ball, where the step points at the skill, then at the attack; to its end, back in main, the manager part.</summary>
    void PlaysTheSecondMatch()
    {
        MenuMain main = MenuMain.instance;
        Touch();
        Assert.Equal("STEP_MATCH_3_2", State);
        Engine.Call(main, "LeftArrowClick", null, out bool found);              // to the match page
        Assert.Equal("STEP_MATCH_3_3", State);
        Engine.Call(main.gameContents.GetComponent<MenuContents>(), "onButtonPress_0", main.gameContents.transform.Find("ContentButton_0").gameObject, out found);
        Assert.Equal("STEP_MATCH_3_4", State);
        Engine.Call(FirstLeague(), "ItemClick", null, out found);
        Assert.Equal("STEP_MATCH_3_5", State);
        MenuMatchListItem match = LeagueList.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem1").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => match.m_MatchInfo != null));
        Assert.Equal(TutorialManager.c_nSecondMatchId, match.m_MatchInfo.match_id);
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH_3_5_1", State);
        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH_3_6);
        Assert.Equal("STEP_MATCH_3_7", State);
        StartTheMatch(main);
        Assert.Equal(TutorialManager.c_nSecondMatchId, Singleton<MatchManager>.Instance.PlayMatchId);

        EnterBattle();
        // The rival's midfielders (10407, darkness, 77 HP) act first when the talks are read quickly (the bars full by
        // the fight, the slowest first), else after the user's: each keeps the ball from the user's hit back and falls
        // to the user's first steal, whoever acts first.
        var asked = new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH_3_12, "StealCommandClick" }, { eTutorialStep.STEP_MATCH_3_13, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH_3_15, "AttackCommandClick" } };
        var seen = PlayTutorialMatch(asked, eTutorialStep.STEP_MATCH_3_19, out var clicked);
        Assert.Equal(Enumerable.Range(187, 14).Select(n => ((eTutorialStep)n).ToString()), seen.Take(14));   // each battle step in turn
        EachStepGot(asked, clicked, asked.Keys.ToArray());
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_3_19));   // its TT_Save
        MsgBoxYN_ReqFriendBehaviour request = PopupPanelManager.Instance.MsgBoxReqFriend;   // the helper's friend request, closed
        BackFromTheMatch(() => (request.gameObject.activeSelf ? Engine.Call(request, "OnClickCloseBtn", null, out bool f) : null) == null && SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN);
        InMain();
        Assert.Equal("STEP_ENDMATCH_3_1", State);                         // back in main, the step past the match (STEP_MATCH_3_19.ExecuteException)
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_ENDMATCH_3_1));   // saved
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER1) Touch();
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MANAGER1));   // the next part's start, saved
    }

    /// <summary>The management page, the trainer slot, the first match's trainer chosen and set, back to the main page.</summary>
    void SetsTheTrainer()
    {
        MenuMain main = MenuMain.instance;
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER8) Touch();
        MainBackground pages = main.background.GetComponent<MainBackground>();
        Assert.True(Until(() => !pages.isLock));                            // no page turn under way
        Engine.Call(main, "RightArrowClick", null, out bool found);         // to the management page
        Assert.True(Until(() => ManagementMain.Instance != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER11) Touch();
        ManagerSlotBehaviour slot = ManagementMain.Instance.m_TrainerSlot;
        WithListPage(() => Engine.Call(slot, "OnClickSlot", null, out found), () => UnityEngine.Object.FindObjectOfType<ManagementSelection>() != null);
        Assert.Equal("STEP_MANAGER12", State);
        ManagementSelection selection = UnityEngine.Object.FindObjectOfType<ManagementSelection>();
        Engine.Call(selection, "OnSelectCardAsBase", Singleton<Inventory>.Instance.Cards.Values.Single(c => c.ID == 50201), out found);
        Assert.Equal("STEP_MANAGER13", State);
        Engine.Call(selection, "OnClickSelectBtn", null, out found);
        Assert.Equal("STEP_MANAGER14", State);
        Assert.True(Until(() => Singleton<ManagementManager>.Instance.GetSlot(eChPosition.TR, eManagerType.MAIN).SlotCard != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER21) Touch();
        Assert.True(Until(() => !pages.isLock));
        Engine.Call(main, "LeftArrowClick", null, out found);               // back to the main page
        Assert.Equal("STEP_MATCH_4_1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_4_1));
    }

    /// <summary>The league's third match (10103) from the main page's league button, played as the tutorial asks (steps
    /// 234-248): its first talks, then STEP_MATCH_4_7 lets the rival's kick-off be played while it holds the turn order;
    /// to its end, the helper's friend request sent, back to main: the missions part.</summary>
    void PlaysTheThirdMatch()
    {
        MenuMain main = MenuMain.instance;
        Engine.Call(main, "LeaguePageDirectGoBtnClick", null, out bool found);
        Assert.Equal("STEP_MATCH_4_2", State);
        Assert.Equal(eMAINPAGE.BATTLE, main.CurPage);
        MenuMatchListItem match = null;
        Assert.True(Until(() => (match = LeagueList.m_ParentGroupMatch.GetComponentsInChildren<MenuMatchListItem>().FirstOrDefault(m => m.m_MatchInfo != null && m.m_MatchInfo.match_id == TutorialManager.c_nThirdMatchId)) != null), string.Join("\n", m_Errors));
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH_4_2_1", State);
        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH_4_3);
        Assert.Equal("STEP_MATCH_4_4", State);
        StartTheMatch(main);
        Assert.Equal(TutorialManager.c_nThirdMatchId, Singleton<BattleInfo>.Instance.BattleMatch.match_id);

        EnterBattle();
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MATCH_4_7) { Engine.Run(c_nReadFrames); Touch(); }
        Assert.True(Until(() => BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_TURNSTART));
        // The rival's centre (10404, strong and slow, the kick-off's pass ahead on its bar) acts first however long the
        // talks are read, and beats the user's card in its column: the line move leaves the rival up front and shows the
        // step's screen (BattleState_LineMoveEnd.cs:18-20). Step 233's row gives the player 300 spirits for the two skills.
        Assert.Equal(eBATTLEPLAY_POSITION.POS_FW, Singleton<BattleInfo>.Instance.RivalPlayer.m_CurrentPosition);
        Assert.Equal("STEP_MATCH_4_7", State);
        Assert.True(Tutorial.m_ParentCurObject.activeSelf);
        Touch();
        // The steps point at nothing (the whole screen touchable): the pass, the skill, the skill again, each when offered.
        // The pass first: up front, the rival's forwards (10101, fire, level 1) each attack on an 80% roll, else pass to the
        // next (BattleAI_BAL.AttackAI), before the user's defence acts; the attack loses the ball to it, up to midfield.
        var asked = new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH_4_13, "PassCommandClick" }, { eTutorialStep.STEP_MATCH_4_14, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH_4_17, "SkillCommandClick" } };
        var seen = PlayTutorialMatch(asked, eTutorialStep.STEP_MATCH_4_18_1, out var clicked);
        Assert.Equal(Enumerable.Range(238, 11).Select(n => ((eTutorialStep)n).ToString()), seen.Take(11));
        EachStepGot(asked, clicked, asked.Keys.ToArray());
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        // The helper's friend request (opened at STEP_MATCH_4_18_1, BattleClearPopup.cs:1339) sent: its step saved;
        // then the clear popup's home, back to main.
        MsgBoxYN_ReqFriendBehaviour request = PopupPanelManager.Instance.MsgBoxReqFriend;
        BackFromTheMatch(() => (request.gameObject.activeSelf ? Engine.Call(request, "OnClickYesBtn", null, out bool f) : null) == null && Tutorial.m_CurrentStep == (int)eTutorialStep.STEP_MATCH_4_19);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_FRIEND_REQUEST) && Me.Tutorial == (int)eTutorialStep.STEP_MATCH_4_19));   // its TT_Save
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        Assert.True(Until(() =>
        {
            if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.MAIN) Engine.Call(clear, "AlphaClearPopupBtnClick", null, out bool f);
            return SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN;
        }));
        InMain();
        // Main takes the tutorial up again (MenuMain.cs:272): STEP_MATCH_4_19, reached in the battle, moves on by its
        // ExecuteException to the next part's start, saved. The server: the league's matches won, the next league's first open.
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MISSION1));
        Assert.Equal("STEP_MISSION1", State);
        Assert.Equal(new[] { "10101:1", "10102:1", "10103:1", "10201:0" }, Me.Matches.Select(m => m.MatchId + ":" + m.MatchStatus));
    }

    /// <summary>The missions part: the league's ranking popup (the league won three times, as the server keeps it), its
    /// reward box, the league's matches, a match's missions, the top bar's home: the scouting part.</summary>
    void SeesTheLeagueAndTheMissions()
    {
        MenuMain main = MenuMain.instance;
        Assert.Equal(eMAINPAGE.BATTLE, main.CurPage);
        Assert.Equal(3 * 3000 + 3 * 100, Me.League[0]);                  // three wins: nine points
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MISSION5) Touch();
        Assert.True(Until(() => main.m_MatchRankingPopup.gameObject.activeSelf), string.Join("\n", m_Errors));
        Engine.Call(main.m_MatchRankingPopup, "OkBtnClick", null, out bool found);     // the league won: its reward box
        Assert.Equal("STEP_MISSION6", State);
        MsgBoxRewardBehaviour box = MsgBoxManager.Instance.MsgBoxReward;
        Assert.True(box.gameObject.activeSelf);
        Engine.Call(box, "OnClickConfirmBtn", null, out found);
        Assert.Equal("STEP_MISSION7", State);
        Engine.Call(FirstLeague(), "ItemClick", null, out found);          // back to its leagues (the next one's opening played)
        Assert.Equal("STEP_MISSION8", State);
        MenuMatchListItem match = LeagueList.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem0").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => LeagueList.m_ParentGroupMatch.gameObject.activeSelf && match.m_MatchInfo != null));   // the league's matches shown
        Engine.Call(match, "ItemClick", null, out found);
        Assert.Equal("STEP_MISSION9", State);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MISSION15) Touch();
        // The match's info shows its missions; its back button moves the tutorial on, back to the match list.
        MainMatchInfo info = null;
        Assert.True(Until(() => (info = UnityEngine.Object.FindObjectOfType<MainMatchInfo>()) != null));
        Assert.True(Until(() => info.ParentBattleInfo.Find("FREE").gameObject.activeSelf));   // the league won: its matches free, with their missions
        Engine.Call(info, "AppBackButtonClick", null, out found);
        Assert.Equal("STEP_MISSION16", State);
        // Its last step: the top bar's home button leads to the scouting part, saved.
        Engine.Call(main.MainTopUserInfo.GetComponent<TopUserInfo>(), "HomeBtnClick", null, out found);   // the main scene's top bar
        Assert.Equal(eMAINPAGE.MAIN, main.CurPage);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_GACHA1));
        Assert.Equal("STEP_GACHA1", State);
    }

    /// <summary>The scout page, the rare scout's single draw the tutorial pays in crystals (the starter's gift), its show
    /// touched to its card (one the player holds: no new card's show), then back to main: the end part.</summary>
    void Scouts()
    {
        MenuMain main = MenuMain.instance;
        Engine.Call(main, "OnClickGacha", null, out bool found);                // the scout button
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<GachaScenePanel>() != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_GACHA7) Touch();
        Assert.Equal(eSCENE.MAIN_GACHA, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);
        GachaScenePanel panel = UnityEngine.Object.FindObjectOfType<GachaScenePanel>();
        GachaPerformPage show = panel.m_PerformPage;
        int cards = Singleton<Inventory>.Instance.Cards.Count;
        Engine.Call(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnConfirmGo1", null, out found);
        Assert.True(Until(() => Singleton<Inventory>.Instance.Cards.Count == cards + 1));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
        Assert.True(Until(() => State == "STEP_GACHA8"));
        Assert.True(Until(() => { Engine.Call(show, "OnClickScreen", null, out bool f); return Tutorial.m_CurrentStep > (int)eTutorialStep.STEP_GACHA8; }));
        Assert.True(Until(() => Tutorial.m_CurrentStep == (int)eTutorialStep.STEP_GACHA9));   // STEP_GACHA8_1 moves on by itself
        GachaFinishPopupBehaviour finish = show.m_GachaFinishPopup;
        Assert.NotNull(finish.m_SingleCard.m_CardContent.CardInfo);
        Assert.Same(ThumbnailAtlasManager.Instance.GetThumbnailAtlas(1), finish.m_SingleCard.m_CardContent.m_ImgSpr.atlas);
        Assert.True(Until(() => finish.IsOpenFinished), string.Join("\n", m_Errors));
        Engine.Call(show, "OnClickScreen", null, out found);                          // a tap on the show's screen
        Assert.True(Until(() => State == "STEP_GACHA10"));
        Engine.Call(panel, "OnClickPrevSceneBtn", null, out found);                  // back to main
        Assert.Equal("STEP_END_TUTORIAL1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_END_TUTORIAL1));
    }

    [Fact]
    public void SavedStepIsResumedFromTheContinueBox()
    {
        Me.Tutorial = 4;
        Me.DefaultCard = 1;
        EnterMain();
        MsgBox2BtnBehaviour box = MsgBoxManager.Instance.MsgBox2Btn;
        Assert.True(box.gameObject.activeSelf);
        Assert.True(Singleton<BeginnerManager>.Instance.BattleArrowObject == null);   // not while the box is up

        Engine.Call(box, "OnClick1stBtn", null, out bool found);
        Assert.Equal(4, Tutorial.m_CurrentStep);
        Assert.Equal(((eTutorialStep)4).ToString(), State);
        Assert.NotNull(Tutorial.m_ParentCurObject.GetComponentInChildren<TP_TouchScreen>());
    }

    [Fact]
    public void RestartResetsTheSavedStepAndGoesBackToLogin()
    {
        Me.Tutorial = 4;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick2ndBtn", null, out bool found);

        Assert.True(Until(() => Got(MSG_COMMAND.CS_TUTORIAL_RESET) && Engine.SceneRequests.Contains("loading")));
        Assert.Equal(0, Me.Tutorial);
        Assert.Equal(eSCENE.LOGIN, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);
    }

    [Fact]
    public void SkipButtonJumpsToTheEndOfTheSkippableSteps()
    {
        Me.Tutorial = 2;
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        TP_SkipStep skip = Tutorial.m_ParentCurObject.GetComponentInChildren<TP_SkipStep>();
        Assert.NotNull(skip);

        UICamera.Click(skip.gameObject);                                 // its button message: SkipBtnClick
        Engine.Frame();
        Assert.Equal(4, Tutorial.m_CurrentStep);                 // the TT_SkipStepEnd row's step
        Assert.Null(Tutorial.GetObject("TT_SkipStep"));
        Assert.True(Until(() => Me.Tutorial == 4));             // step 4 saves itself
    }

    [Fact]
    public void StepInProgressIsKeptAcrossASceneChange()
    {
        Me.Tutorial = 2;
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Touch();
        Assert.Equal(3, Tutorial.m_CurrentStep);

        BackToMain();                                                     // e.g. from a match
        Assert.True(TutorialManager.CreateInstance);
        Assert.Equal(3, Tutorial.m_CurrentStep);
        Assert.Equal("STEP_TALK2", State);
        Assert.True(Tutorial.m_ParentCurObject.activeSelf);
    }

    [Fact]
    public void EachStepIsTheStateNamedByItsNumberAndTheWomansTableIsHers()
    {
        EnterMain();
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_TALK3);
        Assert.Equal("STEP_TALK3", State);
        Tutorial.SetNextStep();
        Assert.Equal("STEP_TALK4", State);

        PlayerAssetManager.Instance.AssetInfo.DefaultCard = (byte)eDEFAULTCARD.MAN;
        int man = DBManager.Instance.MaxTutorialListCount();
        PlayerAssetManager.Instance.AssetInfo.DefaultCard = (byte)eDEFAULTCARD.WOMAN;
        Assert.NotEqual(man, DBManager.Instance.MaxTutorialListCount());
        Assert.IsType<Tutorial2>(DBManager.Instance.GetTutorialListData(0));
        // Her own rows: her step 6 is saved, his is not.
        Tutorial.SetTutorialStep(6);
        Assert.Equal("STEP_TALK5", State);
        Assert.True(Until(() => Me.Tutorial == 6));
    }

    [Fact]
    public void GuideArrowPointsAtTheMainPageOnlyForBeginners()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Level = BeginnerManager.BeginnerLevel;
        MenuMain main = EnterMain();
        Assert.True(Singleton<BeginnerManager>.Instance.BattleArrowObject == null);

        PlayerAssetManager.Instance.AssetInfo.HomeLv = BeginnerManager.BeginnerLevel - 1;
        Singleton<BeginnerManager>.Instance.CreateBattleInfoArrow();
        GameObject arrow = Singleton<BeginnerManager>.Instance.BattleArrowObject;
        Assert.Same(main.background.GetComponent<MainBackground>().m_ContentObjs[(int)eMAINPAGE.MAIN].transform, arrow.transform.parent);
        Singleton<BeginnerManager>.Instance.SetActiveBattleInfoArrow(false);
        Assert.False(arrow.activeSelf);
    }

    [Fact]
    public void ManAndWomanEachSkipTheOthersLine()
    {
        // Step 7 is her line (TT_ManSkip), step 8 his (TT_WomanSkip), in both tables.
        Me.Tutorial = 6;
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Touch();
        Assert.True(Until(() => Tutorial.m_CurrentStep == 8));
        Engine.Frame();
        Assert.Equal("STEP_TALK7", State);

        PlayerAssetManager.Instance.AssetInfo.DefaultCard = (byte)eDEFAULTCARD.WOMAN;
        Tutorial.SetDefaultCard();
        Tutorial.SetTutorialStep(6);
        Touch();
        Engine.Frame();
        Assert.Equal("STEP_TALK6", State);                     // her line stays
        Touch();
        Assert.True(Until(() => Tutorial.m_CurrentStep == 9));   // his is skipped
    }

    [Fact]
    public void StepSavedAtAMatchsEndResumesPastTheMatchOnlyOnceItIsPlayed()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MATCH14_1;
        Me.DefaultCard = 1;
        EnterMain();
        SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene = eSCENE.MAIN;       // as LoadScene(MAIN) left it
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Assert.Equal((int)eTutorialStep.STEP_MATCH1, Tutorial.m_CurrentStep);        // the match again
        Assert.IsType<STEP_MATCH1>(Tutorial.GetComponent<TutorialState>());

        // The server's match list holds the match (SC_AllNormalMatch).
        Singleton<MatchManager>.Instance.dicMatch[TutorialManager.c_nSecondMatchId] = new BasicMatch { MatchId = TutorialManager.c_nSecondMatchId, MatchStatus = 1 };
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_MATCH14_1);
        Assert.Equal((int)eTutorialStep.STEP_ENCHANT1, Tutorial.m_CurrentStep);      // the next part
        Assert.IsType<STEP_ENCHANT1>(Tutorial.GetComponent<TutorialState>());
        // The second match's end (STEP_MATCH_3_19) likewise, by the first league's third match (10103) in the list.
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_MATCH_3_19);
        Assert.Equal((int)eTutorialStep.STEP_MATCH_3_1, Tutorial.m_CurrentStep);     // the second match again
        int third = DBManager.Instance.GetGameChapter(TutorialManager.c_nChapterId, eCONTENT.NORMAL).chapter_3;
        Singleton<MatchManager>.Instance.dicMatch[third] = new BasicMatch { MatchId = third };
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_MATCH_3_19);
        Assert.Equal((int)eTutorialStep.STEP_ENDMATCH_3_1, Tutorial.m_CurrentStep);  // its end's steps
    }

    [Fact]
    public void PartsWithNothingToDoInMainMoveOnByThemselves()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_TALK3;
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene = eSCENE.MAIN;        // as LoadScene(MAIN) left it

        // The missions need a match played from the list; with none, the scouting part comes next.
        Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.NOTHING;        // a new run of the program
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_MISSION1);
        Assert.Equal((int)eTutorialStep.STEP_GACHA1, Tutorial.m_CurrentStep);
        // A draw's show left for the main page: the scouting is over, the end comes next.
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_GACHA8);
        Engine.Frame();
        Assert.Equal((int)eTutorialStep.STEP_END_TUTORIAL1, Tutorial.m_CurrentStep);
    }

    /// <summary>A match row's click: the match's info sub-scene, once its load's end has set it up.</summary>
    static void OpenMatchInfo(MenuMatchListItem match)
    {
        Engine.Call(match, "ItemClick", null, out bool found);
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<MainMatchInfo>() != null));
        Engine.Run(2);
    }

    /// <summary>The team preview's start: the match asked of the server, then the loading scene.</summary>
    void StartTheMatch(MenuMain main)
    {
        int loads = Engine.SceneRequests.Count(s => s == "loading");
        Engine.Call(main.teamformationView, "StartBtnClick", null, out bool found);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START) && Engine.SceneRequests.Count(s => s == "loading") > loads));
    }

    /// <summary>The match info's go button, then the tutorial's helper (card 90108) in the helpers' list (the friend
    /// sub-scene's page of one row, its panel's come-out) at that step: the team's preview opens.</summary>
    static void GoWithTheTutorialsHelper(MenuMain main, eTutorialStep atTheList)
    {
        Engine.Call(UnityEngine.Object.FindObjectOfType<MainMatchInfo>(), "BattleGoButtonClick", null, out bool found);
        Assert.True(Until(() => main.FriendListPanel != null && main.FriendListPanel.m_FriendListItems[0].FriendInfo != null));
        Assert.Equal(atTheList.ToString(), State);
        Engine.Call(main.FriendListPanel.m_FriendListItems[0], "FriendClick", null, out found);
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen));
    }

    /// <summary>Clicks the command panel's button of that handler (or the first of those, split by '|') as a player
    /// can touch it: where the step's touchable hole is the whole screen (no pointer, or the touch screen's OnDisable
    /// after the pointer's row) and the panel offers none such, the first offered but the shot (which would end the
    /// attack the step waits in); for null the first offered. Returns the handler clicked (null: none).</summary>
    static string Command(string handler)
    {
        var buttons = new[] { "CommandShoot", "CommandAttack", "CommandLongPass", "CommandPass", "CommandSkill", "CommandWait" }
            .Select(name => CommandPanelManager.Instance.transform.Find("Command/" + name))
            .Where(command => command.gameObject.activeSelf && !command.GetComponent<TweenPosition>().enabled)
            .Select(command => command.Find("BattleCommandBtn").GetComponent<UIButtonMessage>())
            .Where(button => !string.IsNullOrEmpty(button.functionName)).ToList();
        bool wholeScreen = Tutorial.TestDebug_Width >= 1140f && Tutorial.TestDebug_Height >= 640f;
        UIButtonMessage click = handler == null ? buttons.FirstOrDefault() : buttons.FirstOrDefault(button => handler.Split('|').Contains(button.functionName))
            ?? (wholeScreen ? buttons.FirstOrDefault(button => button.functionName != "ShootCommandClick") ?? buttons.FirstOrDefault() : null);
        if (click == null) return null;
        UICamera.Click(click.gameObject);
        return click.functionName;
    }

    /// <summary>Plays the Battle scene to the match's end as the tutorial asks: touches its screens once read, uses the
    /// skill popup it opens, clicks the command its step waits for (after its steps, the first offered). Gives the
    /// steps seen in turn and the first command clicked in each step asked.</summary>
    static System.Collections.Generic.List<string> PlayTutorialMatch(System.Collections.Generic.Dictionary<eTutorialStep, string> commands, eTutorialStep last, out System.Collections.Generic.Dictionary<eTutorialStep, string> clicked)
    {
        var seen = new System.Collections.Generic.List<string>();
        var first = clicked = new System.Collections.Generic.Dictionary<eTutorialStep, string>();
        int read = 0;
        bool ended = Engine.Run(60000, () =>
        {
            if (BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND) return true;
            if (seen.Count == 0 || seen[seen.Count - 1] != State) seen.Add(State);
            Transform popup = PopupPanelManager.Instance.TransformSkillInfoUse;
            TP_TouchScreen touch = Tutorial.m_ParentCurObject.activeInHierarchy ? Tutorial.m_ParentCurObject.GetComponentInChildren<TP_TouchScreen>() : null;
            read = touch == null ? 0 : read + 1;
            eTutorialStep step = (eTutorialStep)Tutorial.m_CurrentStep;
            if (popup.gameObject.activeInHierarchy) Engine.Call(popup.GetComponent<SkillInfoPopupBehaviour>(), "OnClickUseBtn", null, out bool f);
            else if (touch != null)
            {
                // The talk after the first match's attack (STEP_MATCH11_14) is read while that attack plays out to the
                // next turn's start (its line move up front, where the next step points at the shot), as a player reads it.
                if (read >= c_nReadFrames && (step != eTutorialStep.STEP_MATCH11_14 || BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_TURNSTART)) { UICamera.Click(touch.gameObject); read = 0; }
            }
            else if (!CommandPanelManager.Instance.CommandClick && commands.TryGetValue(step, out string handler))
            {
                string click = Command(handler);
                if (click != null && !first.ContainsKey(step)) first[step] = click;
            }
            else if (!CommandPanelManager.Instance.CommandClick && Tutorial.m_CurrentStep >= (int)last) Command(null);
            return false;
        });
        Assert.True(ended, string.Join(" ", seen));
        return seen;
    }

    /// <summary>The loading scene loads the Battle scene once its pictures are in (fetched from the CDN), up to the kick-off.</summary>
    static void EnterBattle()
    {
        Assert.True(Until(() => BattleSceneManager.Instance != null && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO));
    }

    /// <summary>The match's result popup closed, the clear popup clicked through (its boxes, then its home) until done.</summary>
    static void BackFromTheMatch(Func<bool> done)
    {
        Assert.True(Until(() => PopupPanelManager.Instance.TransformResult != null && PopupPanelManager.Instance.TransformResult.gameObject.activeSelf));
        Engine.Run(10);
        Engine.Call(PopupPanelManager.Instance.TransformResult.GetComponent<BattleResultPopup>(), "CloseBtnClick", null, out bool found);
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));
        Assert.True(Until(() =>
        {
            if (!done()) Engine.Call(clear, "AlphaClearPopupBtnClick", null, out bool f);
            return done();
        }));
    }

    static void InMain()
    {
        Assert.True(Until(() => MenuMain.instance != null));
        Engine.Frame();
    }

}
