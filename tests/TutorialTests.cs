using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial as the main scene starts it after a login (MainSceneFixture): a new player's starter
// choice, the talks to the event match, the first formation, the first match through the match list,
// each part after a match from its saved start (enchant, manager, scouting) and the end, the missions
// part as main starts after the third match, each step
// saved as its row says; the resume from a saved step, the restart, the skip buttons, the beginner's
// guide arrow; the event match's steps in the Battle scene to the match's end and back to main; then
// the rules they rest on. The steps' rows are the Tutorials / Tutorial2s tables (man's and woman's).
public class TutorialTests : MainSceneFixture
{
    static TutorialManager Tutorial { get { return SingletonBehaviour<TutorialManager>.Instance; } }

    static string State { get { return TutorialManager.TutorialStateMachine.CurrentState.GetType().Name; } }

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

    [Fact]
    public void NewPlayerChoosesTheStarterAndTheStepIsSaved()
    {
        EnterMain();
        Assert.True(TutorialManager.CreateInstance);
        Assert.Equal("STEP_CHARACTER_SEL", State);
        Assert.Equal(1, Tutorial.m_CurrentStep);

        // The left starter's button, its info slid in (the button turned back), then its start button.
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

    [Fact]
    public void TouchedStepsRunToTheEndWhichIsSavedAndShowsTheGuideArrow()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_END_TUTORIAL1;            // the last part's saved step
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);   // continue
        Assert.Equal("STEP_END_TUTORIAL1", State);

        Touch();
        Assert.Equal("STEP_END_TUTORIAL2", State);                       // the last row's step
        Touch();

        Assert.True(Until(() => Me.Tutorial == TutorialManager.c_nCompleteStep));
        Assert.True(Got(MSG_COMMAND.CS_DISPLAY));                        // the main menu is back: its notices
        Assert.True(Singleton<BeginnerManager>.Instance.BattleArrowObject != null);
        Assert.Equal("BeginnerArrow", Singleton<BeginnerManager>.Instance.BattleArrowObject.name);
        Engine.Run(5);                                                   // the manager's destroy: no tutorial again
        Assert.False(TutorialManager.CreateInstance);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialManager>());
    }

    [Fact]
    public void TouchedTalksStartTheEventMatchThenLeadToTheFormationSteps()
    {
        // The talks (5-51) are touched; STEP_EVENTMATCH1 (52) saves itself and asks for the event match.
        Me.Tutorial = 5;
        Me.DefaultCard = 1;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_EVENTMATCH1) Touch();

        Assert.Equal("STEP_EVENTMATCH1", State);                   // its own Awake asks for the event match
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_EVENTMATCH1));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START) && Engine.SceneRequests.Contains("team_preview")));
        Assert.Equal(TutorialManager.st_nEventMatchId, Singleton<BattleInfo>.Instance.BattleMatch.match_id);

        // The match's own steps (53-75) belong to the battle; back in the main scene the talk before
        // the formation comes next.
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_TALK_2_44);
        BackToMain();
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_FORMAION4) Touch();
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_FORMAION4) Touch();
        MenuMain main = MenuMain.instance;
        Engine.Call(main, "OnClickCardManage", null, out found);          // the card menu
        Touch();
        Assert.Equal("STEP_FORMAION6", State);
        Engine.Call(main.CardManageSubMenu, "FormationBtnClick", null, out found);
        Assert.Equal("STEP_FORMAION7", State);
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<SubScene_CardManage>() != null));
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
    public void FirstFormationPlacesTheStarterThenLeadsToTheFirstMatch()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_FORMAION6;
        Me.DefaultCard = 1;
        BasicCard starter = Me.AddCard(10101, 5);
        MenuMain main = EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        var page = OpenCardManage(() => Engine.Call(main.CardManageSubMenu, "FormationBtnClick", null, out found));
        FormationTap tap = UnityEngine.Object.FindObjectOfType<FormationTap>();
        Touch();
        Assert.Equal("STEP_FORMAION8", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_FORMAION8));

        // The starter in the list, then its slot (MF1) in the formation; then back to the main menu.
        Engine.Call(tap, "OnClickListContent", Slot(page, starter), out found);
        Assert.Equal("STEP_FORMAION9", State);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_FORMAION14) Touch();
        Engine.Call(tap, "OnClickContent", tap.m_Grid.transform.Find("1/MF1").gameObject, out found);
        Assert.Equal("STEP_FORMAION15", State);
        Assert.Same(Singleton<Inventory>.Instance.GetCard(starter.iHandle), Singleton<TeamFormationManager>.Instance.GetFormation(1).GetCard(eChPosition.MF, 1));
        Engine.Call(UnityEngine.Object.FindObjectOfType<CardManageMain>(), "OnClickPrevSceneBtn", null, out found);
        Assert.Equal("STEP_MATCH1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_FORMAION15));
        Assert.DoesNotContain(m_Errors, e => e.Contains("STEP_") || e.Contains("Tutorial"));
    }

    [Fact]
    public void ScoutingPartOpensTheScoutPageAndDrawsTheTutorialsCard()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_GACHA1;
        Me.DefaultCard = 1;
        Me.Stone = 100;
        MenuMain main = EnterMain();
        SingletonBehaviour<ThumbnailAtlasManager>.Instance.StartLoadAtlas();      // as the loading scene after the login
        Assert.True(Until(() => SingletonBehaviour<ThumbnailAtlasManager>.Instance.IsLoaded));
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Engine.Call(main, "OnClickGacha", null, out found);                // the scout button
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<GachaScenePanel>() != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_GACHA7) Touch();
        Assert.Equal(eSCENE.MAIN_GACHA, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);

        GachaScenePanel panel = UnityEngine.Object.FindObjectOfType<GachaScenePanel>();
        GachaPerformPage show = panel.m_PerformPage;
        var cards = Singleton<Inventory>.Instance.Cards.Keys.ToList();
        Engine.Call(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnConfirmGo1", null, out found);
        Assert.True(Until(() => Singleton<Inventory>.Instance.Cards.Count == cards.Count + 1));
        Assert.Equal(100 - GachaSceneTab.GachaCashCost, PlayerAssetManager.Instance.Cash);

        // The draw's show: the screen touched till the ship is out and its card shown.
        Assert.True(Until(() => State == "STEP_GACHA8"));
        Assert.True(Until(() => { Engine.Call(show, "OnClickScreen", null, out bool f); return Tutorial.m_CurrentStep > (int)eTutorialStep.STEP_GACHA8; }));
        Assert.True(Until(() => Tutorial.m_CurrentStep == (int)eTutorialStep.STEP_GACHA9));   // STEP_GACHA8_1 moves on by itself
        // The result popup shows the drawn card on its thumbnail atlas.
        CardListUIContent shown = show.m_GachaFinishPopup.m_SingleCard.m_CardContent;
        Assert.Equal(Singleton<Inventory>.Instance.Cards.Values.Single(c => !cards.Contains(c.Handle)).ID, shown.CardInfo.ID);
        Assert.NotNull(shown.m_ImgSpr.atlas);
        Assert.Same(ThumbnailAtlasManager.Instance.GetThumbnailAtlas(1), shown.m_ImgSpr.atlas);
        Assert.DoesNotContain(m_Errors, e => e.Contains("GachaPerformPage.") || e.Contains("SealedCardBehaviour.SetData"));

        // The new card turned: its show, then its info popup, closed; then a tap ends the draw.
        GachaFinishPopupBehaviour finish = show.m_GachaFinishPopup;
        CardInfoPopup info = MsgBoxManager.Instance.CardInfoPopup;
        UIButtonMessage tap = finish.m_ShowEffect.GetComponent<UIButtonMessage>();
        Assert.True(Until(() => tap.enabled && tap.functionName == "OnClickEnd"), string.Join("\n", m_Errors));   // the show armed its tap
        UICamera.Click(tap.gameObject);
        Assert.True(info.gameObject.activeSelf, string.Join("\n", m_Errors));
        Assert.True(Until(() => (bool)Engine.Call(info, "OnClickCloseBtn", null, out bool f)));      // once its card stands
        Assert.True(Until(() => finish.IsOpenFinished), string.Join("\n", m_Errors));
        Engine.Call(show, "OnClickScreen", null, out found);                          // a tap on the show's screen
        Assert.True(Until(() => State == "STEP_GACHA10"));
        Engine.Call(panel, "OnClickPrevSceneBtn", null, out found);                  // back to main
        Assert.Equal("STEP_END_TUTORIAL1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_END_TUTORIAL1));
    }

    [Fact]
    public void EnchantPartEnchantsTheStarterThenLeadsToTheSecondMatch()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_ENCHANT1;
        Me.DefaultCard = 1;
        Me.Gold = 100000;
        BasicCard starter = Me.AddCard(10101, 5), mat = Me.AddCard(10401, 1);
        MenuMain main = EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Touch();
        Engine.Call(main, "OnClickCardManage", null, out found);            // the card menu
        Touch();
        Assert.Equal("STEP_ENCHANT4", State);
        var page = OpenCardManage(() => Engine.Call(main.CardManageSubMenu, "EnchantBtnClick", null, out found));
        EnchantTap tap = UnityEngine.Object.FindObjectOfType<EnchantTap>();
        Touch();

        // The starter as the base (its popup's select), the other card as the material, then enchant.
        Engine.Call(tap, "OnClickListContentForSelectBase", Slot(page, starter), out found);
        Touch();
        Engine.Call(tap, "OnSelectListContentAsBase", Slot(page, starter), out found);
        Touch();
        Engine.Call(tap, "OnClickListContentForSelectMat", Slot(page, mat), out found);
        Touch();
        Assert.Equal("STEP_ENCHANT12", State);
        Engine.Call(tap, "OnClickEnchantBtn", null, out found);
        Assert.Equal("STEP_ENCHANT13", State);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_ENCHANT) && Tutorial.m_ParentCurObject.activeSelf));   // shown again after the result
        Touch();
        Engine.Call(UnityEngine.Object.FindObjectOfType<CardManageMain>(), "OnClickPrevSceneBtn", null, out found);
        Touch();
        Assert.Equal("STEP_MATCH_3_1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_3_1));
    }

    [Fact]
    public void FirstMatchIsFoundInTheMatchListAndPlayedAsTheTutorialAsks()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MATCH1;
        Me.DefaultCard = 1;
        BasicCard starter = Me.AddCard(10101, 5);                          // the first formation's ace, in MF1
        Me.Teams[0].iCardHandle[4] = starter.iHandle;
        Me.Teams[0].iAceIndex = 4;
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });                 // the login's match list: the first league's first match
        MenuMain main = EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        var list = main.gameList.transform.Find("NORMAL").GetComponent<GameListNORMAL>();   // the battle page's league list

        Touch();
        Engine.Call(main, "LeftArrowClick", null, out found);              // to the match page
        Touch();
        Assert.Equal("STEP_MATCH4", State);
        Engine.Call(main.gameContents.GetComponent<MenuContents>(), "onButtonPress_0", main.gameContents.transform.Find("ContentButton_0").gameObject, out found);
        Assert.Equal("STEP_MATCH5", State);
        MenuChapterListItem chapter = (MenuChapterListItem)list.DragPanel.mList[0];
        Assert.True(Until(() => chapter.gameObject.activeSelf));             // the new league's opening effect shows it
        Engine.Call(chapter, "ItemClick", null, out found);
        Assert.Equal("STEP_MATCH6", State);
        MenuMatchListItem match = list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem0").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => match.m_MatchInfo != null));
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH6_1", State);

        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH7);
        Assert.Equal("STEP_MATCH8", State);
        Assert.Same(Tutorial.transform.parent, main.AnchorTrans);

        StartTheMatch(main);
        Assert.Equal(eSCENE.BATTLE, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);   // SC_MatchStart: OnGameStart
        Assert.Null(Tutorial.transform.parent);                            // detached, to outlive the main scene
        Assert.Equal((int)eTutorialStep.STEP_MATCH8, Tutorial.m_CurrentStep);   // the battle's start takes the next

        // The match, as the tutorial asks (steps 141-162), to its end and back to main.
        EnterBattle();
        var seen = PlayTutorialMatch(new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH10_1, "KickOffPassCommandClick" }, { eTutorialStep.STEP_MATCH11_1, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH11_4, "PassCommandClick" }, { eTutorialStep.STEP_MATCH11_7, "PassCommandClick" },
            { eTutorialStep.STEP_MATCH11_8, "SkillCommandClick" }, { eTutorialStep.STEP_MATCH11_12, "AttackCommandClick" },
            { eTutorialStep.STEP_MATCH11_15, "ShootCommandClick" } }, eTutorialStep.STEP_MATCH12);
        Assert.Equal(Enumerable.Range(141, 19).Select(n => ((eTutorialStep)n).ToString()), seen.Take(19));
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        MsgBoxYN_ReqFriendBehaviour request = PopupPanelManager.Instance.MsgBoxReqFriend;   // the helper's friend request, closed
        BackFromTheMatch(() => (request.gameObject.activeSelf ? Engine.Call(request, "OnClickCloseBtn", null, out bool f) : null) == null && Tutorial.m_CurrentStep > (int)eTutorialStep.STEP_MATCH13);
        Assert.Equal("STEP_MATCH14", State);
        Touch();                                                            // its home: step 162 saved, back to main
        InMain();
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH15));   // its last step, saved
        Assert.Equal("STEP_MATCH15", State);
        Touch();
        Assert.Equal("STEP_ENCHANT1", State);                                  // the next part's start, saved
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_ENCHANT1));
    }

    [Fact]
    public void SecondMatchIsTheLeaguesNextMatchPlayedAsTheTutorialAsksThenLeadsToTheManagerPart()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MATCH_3_1;
        Me.DefaultCard = 1;
        BasicCard starter = Me.AddCard(10101, 5);                          // the enchanted starter, in MF1
        Me.Teams[0].iCardHandle[4] = starter.iHandle;
        Me.Teams[0].iAceIndex = 4;
        Me.Matches.Add(new BasicMatch { MatchId = 10101, MatchStatus = (byte)eRESULT.WIN });   // the login's match list: the first won,
        Me.Matches.Add(new BasicMatch { MatchId = 10102 });                                    // its next one open
        MenuMain main = EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        var list = main.gameList.transform.Find("NORMAL").GetComponent<GameListNORMAL>();   // the battle page's league list
        MatchManager played = Singleton<MatchManager>.Instance;

        Touch();
        Assert.Equal("STEP_MATCH_3_2", State);
        Engine.Call(main, "LeftArrowClick", null, out found);              // to the match page
        Assert.Equal("STEP_MATCH_3_3", State);
        Engine.Call(main.gameContents.GetComponent<MenuContents>(), "onButtonPress_0", main.gameContents.transform.Find("ContentButton_0").gameObject, out found);
        Assert.Equal("STEP_MATCH_3_4", State);
        MenuChapterListItem chapter = null;
        Assert.True(Until(() => (chapter = list.DragPanel.mList.OfType<MenuChapterListItem>().FirstOrDefault(c => c.gameObject.activeSelf)) != null));
        Engine.Call(chapter, "ItemClick", null, out found);
        Assert.Equal("STEP_MATCH_3_5", State);
        MenuMatchListItem match = list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem1").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => match.m_MatchInfo != null));
        Assert.Equal(10102, match.m_MatchInfo.match_id);
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH_3_5_1", State);

        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH_3_6);
        Assert.Equal("STEP_MATCH_3_7", State);

        StartTheMatch(main);
        Assert.Equal(10102, played.PlayMatchId);
        Assert.Null(Tutorial.transform.parent);                            // detached, to outlive the main scene

        // The match, as the tutorial asks (steps 187-200): the rival kicks off (step 186's row) and holds the ball at
        // the player's first turn, where the step asks the steal (its TT_Command_Def); the skill, the attack; to its end.
        EnterBattle();
        var seen = PlayTutorialMatch(new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH_3_12, "StealCommandClick" }, { eTutorialStep.STEP_MATCH_3_13, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH_3_15, "AttackCommandClick" } }, eTutorialStep.STEP_MATCH_3_19);
        Assert.Equal(Enumerable.Range(187, 14).Select(n => ((eTutorialStep)n).ToString()), seen.Take(14));   // each battle step in turn
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_3_19));   // its TT_Save
        MsgBoxYN_ReqFriendBehaviour request = PopupPanelManager.Instance.MsgBoxReqFriend;   // the helper's friend request, closed
        BackFromTheMatch(() => (request.gameObject.activeSelf ? Engine.Call(request, "OnClickCloseBtn", null, out bool f) : null) == null && SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN);
        InMain();
        Assert.Equal("STEP_ENDMATCH_3_1", State);                         // back in main, the step past the match (STEP_MATCH_3_19.ExecuteException)
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_ENDMATCH_3_1));   // saved
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER1) Touch();
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MANAGER1));   // the next part's start, saved
        Assert.Equal("STEP_MANAGER1", State);
        Assert.DoesNotContain(m_Errors, e => e.Contains("STEP_") || e.Contains("Tutorial"));
        foreach (int id in new[] { 10101, 10102 }) played.dicMatch.Remove(id);   // the match state outlives the test
    }

    [Fact]
    public void ManagerPartSetsTheTrainerThenLeadsToTheThirdMatch()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MANAGER1;
        Me.DefaultCard = 1;
        BasicCard trainer = Me.AddCard(50201);                              // a made-up trainer (TR) manager
        MenuMain main = EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER8) Touch();
        MainBackground pages = main.background.GetComponent<MainBackground>();
        Assert.True(Until(() => !pages.isLock));                            // no page turn under way
        Engine.Call(main, "RightArrowClick", null, out found);              // to the management page
        Assert.True(Until(() => ManagementMain.Instance != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER11) Touch();
        ManagerSlotBehaviour slot = ManagementMain.Instance.m_TrainerSlot;
        WithListPage(() => Engine.Call(slot, "OnClickSlot", null, out found), () => UnityEngine.Object.FindObjectOfType<ManagementSelection>() != null);
        Assert.Equal("STEP_MANAGER12", State);

        ManagementSelection selection = UnityEngine.Object.FindObjectOfType<ManagementSelection>();
        Engine.Call(selection, "OnSelectCardAsBase", Singleton<Inventory>.Instance.GetCard(trainer.iHandle), out found);
        Assert.Equal("STEP_MANAGER13", State);
        Engine.Call(selection, "OnClickSelectBtn", null, out found);
        Assert.Equal("STEP_MANAGER14", State);
        Assert.True(Until(() => Singleton<ManagementManager>.Instance.GetSlot(eChPosition.TR, eManagerType.MAIN).SlotCard != null));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MANAGER21) Touch();
        Assert.True(Until(() => !pages.isLock));
        Engine.Call(main, "LeftArrowClick", null, out found);               // back to the main page
        Assert.Equal("STEP_MATCH_4_1", State);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MATCH_4_1));
        Singleton<ManagementManager>.Instance.SetSlot(eChPosition.TR, eManagerType.MAIN, 0);   // the slots outlive the test
    }

    [Fact]
    public void ThirdMatchIsFoundFromTheMainPageAndPlayedAsTheTutorialAsksThenLeadsToTheMissions()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MATCH_4_1;
        Me.DefaultCard = 1;
        BasicCard starter = Me.AddCard(10101, 5);                          // the first formation's ace, in MF1
        Me.Teams[0].iCardHandle[4] = starter.iHandle;
        Me.Teams[0].iAceIndex = 4;
        BasicCard trainer = Me.AddCard(50201);                              // the manager part's trainer
        // The login's match list: the first league's first two matches won, its third (10103) to play.
        Chapter league = DBManager.Instance.GetGameChapter(TutorialManager.c_nChapterId, eCONTENT.NORMAL);
        foreach (int id in league.matchs) Me.Matches.Add(new BasicMatch { MatchId = id, MatchStatus = (byte)(id == 10103 ? 0 : (int)eRESULT.WIN) });
        MenuMain main = EnterMain();
        Singleton<ManagementManager>.Instance.SetSlot(eChPosition.TR, eManagerType.MAIN, trainer.iHandle);
        MatchManager played = Singleton<MatchManager>.Instance;
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        Assert.Equal("STEP_MATCH_4_1", State);

        // The main page's league button: the battle page, the league's match list.
        Engine.Call(main, "LeaguePageDirectGoBtnClick", null, out found);
        Assert.Equal("STEP_MATCH_4_2", State);
        Assert.Equal(eMAINPAGE.BATTLE, main.CurPage);
        GameListNORMAL normal = main.gameList.transform.Find("NORMAL").GetComponent<GameListNORMAL>();
        MenuMatchListItem match = null;
        Assert.True(Until(() => (match = normal.m_ParentGroupMatch.GetComponentsInChildren<MenuMatchListItem>().FirstOrDefault(m => m.m_MatchInfo != null && m.m_MatchInfo.match_id == 10103)) != null), string.Join("\n", m_Errors));
        OpenMatchInfo(match);
        Assert.Equal("STEP_MATCH_4_2_1", State);

        GoWithTheTutorialsHelper(main, eTutorialStep.STEP_MATCH_4_3);
        Assert.Equal("STEP_MATCH_4_4", State);
        StartTheMatch(main);
        Assert.Equal(10103, Singleton<BattleInfo>.Instance.BattleMatch.match_id);

        // The match, as the tutorial asks (steps 234-248), to its end: its first talks, then STEP_MATCH_4_7 lets
        // the rival's kick-off (step 233's TT_KickOffWin) be played while it holds the turn order.
        EnterBattle();
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MATCH_4_7) Touch();
        Assert.True(Until(() => BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_TURNSTART));
        // The rival's slowest midfielder (10404, strong and slow) acts first and beats the user's card in its column: the
        // line move leaves the rival up front and shows the step's screen (BattleState_LineMoveEnd.cs:18-20).
        Assert.Equal(eBATTLEPLAY_POSITION.POS_FW, Singleton<BattleInfo>.Instance.RivalPlayer.m_CurrentPosition);
        Assert.Equal("STEP_MATCH_4_7", State);
        Assert.True(Tutorial.m_ParentCurObject.activeSelf);
        Touch();
        var seen = PlayTutorialMatch(new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_MATCH_4_13, "PassCommandClick" }, { eTutorialStep.STEP_MATCH_4_14, "SkillCommandClick" },
            { eTutorialStep.STEP_MATCH_4_17, "SkillCommandClick" } }, eTutorialStep.STEP_MATCH_4_18_1);
        Assert.Equal(Enumerable.Range(238, 11).Select(n => ((eTutorialStep)n).ToString()), seen.Take(11));
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        Assert.True(Until(() => played.GetMatchInfo(10103)?.MatchStatus == (int)eRESULT.WIN));   // the server tells it won: the league won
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
        // ExecuteException to the next part's start, saved; its Awake's check of the next league (match 10201) is
        // for a return to main before it, so the league's standing is not needed here.
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_MISSION1));
        Assert.Equal("STEP_MISSION1", State);
        Assert.DoesNotContain(m_Errors, e => e.Contains("STEP_") || e.Contains("Tutorial"));
        foreach (int id in league.matchs) played.dicMatch.Remove(id);          // the match state outlives the test
        Singleton<ManagementManager>.Instance.SetSlot(eChPosition.TR, eManagerType.MAIN, 0);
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

    [Fact]
    public void MissionPartAfterTheThirdMatchShowsTheLeagueRankingThenTheMissions()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_MANAGER1;
        Me.DefaultCard = 1;
        // The server's list: the first league's matches won, the next league opened (its first match 10201, not yet
        // played: STEP_MATCH_4_19); its league table: three wins.
        Chapter league = DBManager.Instance.GetGameChapter(TutorialManager.c_nChapterId, eCONTENT.NORMAL);
        foreach (int id in league.matchs.Append(10201)) Me.Matches.Add(new BasicMatch { MatchId = id, MatchStatus = (byte)(id == 10201 ? 0 : (int)eRESULT.WIN) });
        Me.League[0] = 9;
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        // MatchManager as the third match leaves it.
        MatchManager played = Singleton<MatchManager>.Instance;
        played.m_PlayBattle = true;
        played.m_PlayStartChapterId = league.Key;
        played.m_PlayStartContent = eCONTENT.NORMAL;
        played.m_PlayStartChapterType = eCHAPTER.NORMAL;
        SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene = eSCENE.MAIN;        // the match's home: back to main
        Tutorial.SetTutorialStep((int)eTutorialStep.STEP_MATCH_4_19);
        Assert.Equal((int)eTutorialStep.STEP_MISSION1, Tutorial.m_CurrentStep);
        BackToMain();
        MenuMain main = MenuMain.instance;
        Assert.Equal(eMAINPAGE.BATTLE, main.CurPage);
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_MISSION5) Touch();
        Assert.True(Until(() => main.m_MatchRankingPopup.gameObject.activeSelf), string.Join("\n", m_Errors));
        Engine.Call(main.m_MatchRankingPopup, "OkBtnClick", null, out found);     // the league won: its reward box
        Assert.Equal("STEP_MISSION6", State);
        MsgBoxRewardBehaviour box = MsgBoxManager.Instance.MsgBoxReward;
        Assert.True(box.gameObject.activeSelf);
        Engine.Call(box, "OnClickConfirmBtn", null, out found);
        Assert.Equal("STEP_MISSION7", State);
        GameListNORMAL list = main.gameList.transform.Find("NORMAL").GetComponent<GameListNORMAL>();   // back to its leagues
        MenuChapterListItem chapter = null;
        Assert.True(Until(() => (chapter = list.DragPanel.mList.OfType<MenuChapterListItem>().FirstOrDefault(c => c.gameObject.activeSelf && c.m_ChapterInfo == league)) != null), string.Join("\n", m_Errors));
        Engine.Call(chapter, "ItemClick", null, out found);
        Assert.Equal("STEP_MISSION8", State);
        MenuMatchListItem match = list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem0").GetComponent<MenuMatchListItem>();
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf && match.m_MatchInfo != null));   // the league's matches shown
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
        foreach (int id in league.matchs.Append(10201)) played.dicMatch.Remove(id);     // the match state outlives the test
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
        Engine.Call(main.teamformationView, "StartBtnClick", null, out bool found);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START) && Engine.SceneRequests.Contains("loading")));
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

    /// <summary>Clicks the command panel's button of that handler (or the first of those, split by '|'); where
    /// the panel offers none such, the first offered but the shot (which would end the attack the step waits in),
    /// and for null the first offered: the match goes on until it does.</summary>
    static void Command(string handler)
    {
        var buttons = new[] { "CommandShoot", "CommandAttack", "CommandLongPass", "CommandPass", "CommandSkill", "CommandWait" }
            .Select(name => CommandPanelManager.Instance.transform.Find("Command/" + name))
            .Where(command => command.gameObject.activeSelf && !command.GetComponent<TweenPosition>().enabled)
            .Select(command => command.Find("BattleCommandBtn").GetComponent<UIButtonMessage>())
            .Where(button => !string.IsNullOrEmpty(button.functionName)).ToList();
        UIButtonMessage click = handler == null ? buttons.FirstOrDefault() : buttons.FirstOrDefault(button => handler.Split('|').Contains(button.functionName))
            ?? buttons.FirstOrDefault(button => button.functionName != "ShootCommandClick") ?? buttons.FirstOrDefault();
        if (click == null) return;
        UICamera.Click(click.gameObject);
    }

    /// <summary>Plays the Battle scene to the match's end as the tutorial asks: touches its screens, uses the
    /// skill popup it opens, clicks the command its step waits for (after its steps, the first offered).</summary>
    static System.Collections.Generic.List<string> PlayTutorialMatch(System.Collections.Generic.Dictionary<eTutorialStep, string> commands, eTutorialStep last)
    {
        var seen = new System.Collections.Generic.List<string>();
        bool ended = Engine.Run(60000, () =>
        {
            if (BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND) return true;
            if (seen.Count == 0 || seen[seen.Count - 1] != State) seen.Add(State);
            Transform popup = PopupPanelManager.Instance.TransformSkillInfoUse;
            TP_TouchScreen touch = Tutorial.m_ParentCurObject.activeInHierarchy ? Tutorial.m_ParentCurObject.GetComponentInChildren<TP_TouchScreen>() : null;
            if (popup.gameObject.activeInHierarchy) Engine.Call(popup.GetComponent<SkillInfoPopupBehaviour>(), "OnClickUseBtn", null, out bool f);
            else if (touch != null) UICamera.Click(touch.gameObject);
            else if (!CommandPanelManager.Instance.CommandClick && commands.TryGetValue((eTutorialStep)Tutorial.m_CurrentStep, out string handler)) Command(handler);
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

    [Fact]
    public void EventMatchsStepsRunInTheBattleToItsEndWhereTheStepIsSaved()
    {
        Me.Tutorial = (int)eTutorialStep.STEP_EVENTMATCH1;
        Me.DefaultCard = 1;
        Me.Teams[0].iCardHandle[4] = Me.AddCard(10101, 5).iHandle;        // the starter, in the midfield's centre
        EnterMain();
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);
        EnterBattle();
        Assert.Equal(300, Singleton<BattleInfo>.Instance.UserPlayer.BattleSpirits);             // step 52's TT_Spirits
        Assert.Same(Singleton<BattleInfo>.Instance.UserPlayer, BattlePlayManager.Instance.BallOwnCard.m_Owner);   // its TT_KickOffWin

        var seen = PlayTutorialMatch(new System.Collections.Generic.Dictionary<eTutorialStep, string> {
            { eTutorialStep.STEP_EVENTMATCH3_1, "KickOffPassCommandClick" }, { eTutorialStep.STEP_EVENTMATCH4_1, "SkillCommandClick" },
            { eTutorialStep.STEP_EVENTMATCH5_3, "AttackCommandClick" }, { eTutorialStep.STEP_EVENTMATCH6_7, "SkillCommandClick" } }, eTutorialStep.STEP_EVENTMATCH7);
        Assert.Equal(Enumerable.Range(53, 23).Select(n => ((eTutorialStep)n).ToString()), seen.Take(23));   // each battle step in turn
        Assert.DoesNotContain(m_Errors, e => e.Contains("CTeamInfo"));     // each goal closes the team info's popup
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_EVENTMATCH7));        // its TT_Save
        Assert.Equal((int)eTutorialStep.STEP_EVENTMATCH7, Tutorial.m_CurrentStep);
        BackFromTheMatch(() => SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN);
        InMain();
        // In main the tutorial goes on past the match: its next step, saved.
        Assert.Equal((int)eTutorialStep.STEP_TALK_2_1, Tutorial.m_CurrentStep);
        Assert.True(Until(() => Me.Tutorial == (int)eTutorialStep.STEP_TALK_2_1));
        while (Tutorial.m_CurrentStep < (int)eTutorialStep.STEP_TALK_2_44) Touch();   // its talks, to the one before the formation
        Assert.DoesNotContain(m_Errors, e => e.Contains("STEP_") || e.Contains("Tutorial"));
    }
}
