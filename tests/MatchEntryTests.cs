using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The way into a match and the battle page's lists around it: the battle page's normal list, a match
// row, its match info's Go, the partner from the friend list's rows and the team preview's start through
// the server stand-in's SC_MatchStart to the Battle scene, played to its end and back to main; a won
// match's auto button taking the player's turns, its menu's stop back to main; a PVP
// league match from the PVP button, played by itself in the Battle scene to its result and back to main; a match's
// missions taken from its info; the normal and special contents' lists (a special match played from
// its row back to main), the special
// schedule on the server's date, the league's ranking of the server's results and its chapter reward;
// then the rules they rest on (locked rows and contents, stamina, ace, cost).
public class MatchEntryTests : MainSceneFixture
{
    /// <summary>Team 1 with an ace of the table's characters, as the player set it up.</summary>
    void AceInTeamOne()
    {
        BasicCard ace = Me.AddCard(10101, 5);
        Me.Teams[0].iCardHandle[0] = ace.iHandle;
        Me.Teams[0].iAceIndex = 0;
    }

    /// <summary>The match info of match 10101 (the league's first, under way), opened from the battle page:
    /// the normal content's button, the league's row, the match's row (the match info sub-scene).</summary>
    MainMatchInfo MatchInfo(MenuMain main, GameListNORMAL list)
    {
        MatchManager.Instance.SetSaveShowNewLeagueMC(1001);         // its league's opening was shown before
        UICamera.Click(ContentButton(main, eCONTENT.NORMAL));
        Assert.True(Until(() => list.DragPanel.mList.Count == 1), string.Join("\n", m_Errors));
        Call(list.DragPanel.mList[0], "ItemClick");
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf));
        Call(list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem0").GetComponent<MenuMatchListItem>(), "ItemClick");
        var loaded = new Func<SubScene_MatchInfo>(() => (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO));
        Assert.True(Until(() => loaded() != null && loaded().m_MainMatchInfo.LabelName.text == DBManager.Instance.GetText("match_na_1001")), string.Join("\n", m_Errors));
        return loaded().m_MainMatchInfo;
    }

    /// <summary>The match info's Go (10101's unless another is given), then the first player of the friend
    /// list the server sent (another player of the server, recommended): the team preview opens for the
    /// match with that partner.</summary>
    MainBattleTeamFormationView TeamPreview(MenuMain main, MainMatchInfo info = null)
    {
        PlayerRecord kim = m_Server.GetPlayer("id-Kim");
        kim.NickName = "Kim";
        kim.AddCard(10401, 3);
        PlayerRecord lee = m_Server.GetPlayer("id-Lee");
        lee.NickName = "Lee";
        lee.AddCard(10301, 2);
        Call(info ?? MatchInfo(main, BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL)), "BattleGoButtonClick");
        Assert.True(Until(() => FriendListManager.Instance.FriendList.Count == 2 && main.FriendListPanel != null
            && main.FriendListPanel.m_FriendListItems[1].FriendInfo != null), string.Join("\n", m_Errors));   // a row each
        Assert.DoesNotContain(m_Errors, e => e.Contains("MenuFriendListItem"));
        Assert.True(UICamera.Click(main.FriendListPanel.m_FriendListItems[0].gameObject));   // the helper's row
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", m_Errors));
        return main.teamformationView;
    }

    [Fact]
    public void ALeagueMatchFromTheBattlePageWithAFriendIsPlayedInTheBattleSceneAndEndsBackInMain()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        AceInTeamOne();
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });                  // the league's first match, under way
        MainBattleTeamFormationView view = TeamPreview(EnterMain());

        Call(view, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("loading")), string.Join("\n", m_Errors));
        Assert.True(Got(MSG_COMMAND.CS_MATCH_START));
        Assert.Equal("Battle", LoadSceneManager.Instance.GetCurLoadSceneName());   // what the loading scene loads
        Assert.Equal(10101, MatchManager.Instance.PlayMatchId);
        Assert.Equal(1, BattleInfo.Instance.SelectedTeamIdx);
        Assert.Equal("Kim", FriendListManager.Instance.LastPlayedPartner.NickName);
        // The Battle scene, with the team and the match's opponents: the kick-off (BattleTests play on).
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", m_Errors));
        Assert.Equal(11, BattleInfo.Instance.RivalPlayer.m_CardList.Count);
        Assert.DoesNotContain(m_Errors, e => e.Contains("FriendListPanel"));   // main unloaded after the helper list

        PlayedToItsEndBackInMain();
    }

    /// <summary>The match played to its end by taps, the complete sent and answered, the end popups' taps: main.</summary>
    void PlayedToItsEndBackInMain()
    {
        Assert.True(TapTheFirstCommandUntilTheEnd(20000), BattleSceneManager.Instance.m_CurrentBattleState + "\n" + string.Join("\n", m_Errors));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_COMPLETE) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), string.Join("\n", m_Errors));
        Assert.True(TapThroughTheEndPopups(() => LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN && Engine.SceneRequests.Last() == "main"), string.Join("\n", m_Errors));
        Assert.True(Until(() => Engine.SceneRequests.Last() == "main" && MenuMain.instance != null), string.Join("\n", m_Errors));
    }

    [Fact]
    public void InAWonMatchTheAutoButtonHandsThePlayersTurnsToTheAIAndTheMenusStopEndsItBackInMain()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        AceInTeamOne();
        Me.Matches.Add(new BasicMatch { MatchId = 10101, MatchStatus = (byte)eRESULT.WIN });   // won: played again, auto allowed
        Call(TeamPreview(EnterMain()), "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", m_Errors));
        BattleAutoAIManager auto = BattleAutoAIManager.Instance;
        Assert.False(auto.m_EnableAuto);                                     // off, as last saved

        // The player's turn offers commands; the player taps the auto button instead.
        Assert.True(Engine.Run(20000, () => CommandPanelManager.Instance.IsEnableCommand()));
        Assert.True(UICamera.Click(auto.m_BtnAutoAI.gameObject));
        Assert.True(auto.AutoAIPlaying && auto.m_EnableAuto);
        Assert.True(CommandPanelManager.Instance.CommandClick);             // the turn is taken for the player
        Assert.True(auto.m_BtnAutoAI.transform.Find("Enable").gameObject.activeSelf);
        // The match plays on with no command offered to the player.
        int round = BattlePlayManager.Instance.Round;
        Assert.True(Engine.Run(20000, () =>
        {
            Assert.False(CommandPanelManager.Instance.IsEnableCommand());
            return BattlePlayManager.Instance.Round > round + 5 || BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND;
        }));

        // The battle menu's stop: a lost complete, and main.
        Call(PopupPanelManager.Instance, "MenuBtnClick");
        Call(PopupPanelManager.Instance.TransformMenu.GetComponent<BattleMenuPopup>(), "StopBtnClick");
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_COMPLETE)));
        Assert.True(Until(() => Engine.SceneRequests.Last() == "main" && MenuMain.instance != null), string.Join("\n", m_Errors));
    }

    [Fact]
    public void APvpLeagueMatchFromTheBattlePagesPvpButtonPlaysItselfInTheBattleSceneToItsResultAndEndsBackInMain()
    {
        PlayerRecord kim = m_Server.GetPlayer("id-Kim");                    // the league's other player
        kim.Teams[0].iCardHandle[0] = kim.AddCard(10101, 3).iHandle;
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Level = 10;                                                       // the PVP content opens there
        Me.Cost = 60;
        int[] ids = { 10601, 10501, 10502, 10503, 10401, 10402, 10403, 10301, 10302, 10101 };
        for (int i = 0; i < ids.Length; i++) Me.Teams[4].iCardHandle[i] = Me.AddCard(ids[i], 5).iHandle;   // the PVP team
        Me.Teams[4].iAceIndex = 0;
        PvpAnswers.Of(Me).SupportCard = Me.AddCard(10201, 5).iHandle;
        Singleton<PVPManager>.Instance.Initialize();
        MenuMain main = EnterMain();

        // The PVP button opens the PVP screen on the arena; its league tab, then the league's start.
        BattlePage<GameListLEAGUE>(main, eCONTENT.PVP);
        UICamera.Click(ContentButton(main, eCONTENT.PVP));
        SubScene_PVP pvp = null;
        Assert.True(Until(() => (pvp = (SubScene_PVP)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP)) != null), string.Join("\n", m_Errors));
        Engine.Frame();
        Assert.True(UICamera.Click(pvp.PVPLeagueInfo.BtnRadioLeague.gameObject));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_GALAXY_INFO) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0));
        Call(pvp.PVPLeagueInfo, "BattleStartBtnClick");
        // The target's match info (the rival's map and the league's weather), its Go, the team preview's start.
        var loaded = new Func<SubScene_MatchInfo>(() => (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO));
        Assert.True(Until(() => loaded() != null), string.Join("\n", m_Errors));
        Engine.Run(20);                                                      // its load's end sets it up
        Call(loaded().m_MainMatchInfo, "BattleGoButtonClick");
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", m_Errors));
        Call(main.teamformationView, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", m_Errors));
        Assert.True(Got(MSG_COMMAND.CS_GALAXY_MATCH_START));
        Assert.Equal(kim.UserHandle, Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo().sid);
        Assert.Equal(11, BattleInfo.Instance.RivalPlayer.m_CardList.Count);
        Assert.True(BattleAutoAIManager.Instance.m_EnableAuto);             // a league match plays itself

        // It plays itself to its result, no command asked of the player; the league's complete goes to the server.
        Assert.True(Engine.Run(30000, () =>
        {
            Assert.False(CommandPanelManager.Instance.IsEnableCommand());
            return BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND;
        }), BattleSceneManager.Instance.m_CurrentBattleState.ToString());
        Assert.True(BattlePlayManager.Instance.Round > 0);                  // its clock ran (out of time, a match ends: BattleState_Fight)
        Assert.True(Until(() => Got(MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), string.Join("\n", m_Errors));
        Assert.True(TapThroughTheEndPopups(() => Engine.SceneRequests.Last() != "Battle" && MenuMain.instance != null), string.Join("\n", m_Errors));
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void WithoutAnAceOrOverTheCostTheStartAsksNothing()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Teams[0].iCardHandle[0] = Me.AddCard(10101, 5).iHandle;   // in the team, not its ace
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });                  // the league's first match, under way
        MainBattleTeamFormationView view = TeamPreview(EnterMain());
        MsgBoxYNBehaviour notice = MsgBoxManager.Instance.MsgBoxNotice;

        Call(view, "StartBtnClick");
        Assert.True(notice.gameObject.activeSelf);
        notice.gameObject.SetActive(false);
        PlayerAssetManager.Instance.AssetInfo.Cost = (ushort)(view.CurUserTeamFormation.CalcCurCost() - 1);
        Call(view, "StartBtnClick");
        Assert.True(notice.gameObject.activeSelf);
        for (int i = 0; i < 20; i++) Engine.Frame();
        Assert.False(Got(MSG_COMMAND.CS_MATCH_START));
        Assert.DoesNotContain("loading", Engine.SceneRequests);
    }

    /// <summary>The battle page (main's left arrow) and its list of a content, a child of the game lists
    /// named after it (MenuMain.SetGameList), as the host's main scene holds it.</summary>
    static T BattlePage<T>(MenuMain main, eCONTENT content) where T : GameList
    {
        Call(main, "LeftArrowClick");
        Assert.Equal(eMAINPAGE.BATTLE, main.CurPage);
        return main.gameList.transform.Find(content.ToString()).GetComponent<T>();
    }

    /// <summary>The content's match button on the list's info bar, as the host lays it out.</summary>
    static T InfoButton<T>(GameList list) where T : MatchButtonInfo
    {
        return list.GameListInfoObject.GetComponent<GameListInfo>().m_Content.UnlockGroup.GetComponentInChildren<T>(true);
    }

    /// <summary>The battle page's button of a content, as its content menu made them on the page's opening (MenuContents.init).</summary>
    static GameObject ContentButton(MenuMain main, eCONTENT content)
    {
        return main.gameContents.transform.Find("ContentButton_" + (int)content).gameObject;
    }

    [Fact]
    public void ASpecialMatchOpenOnTheServerShowsInTheSpecialListAndIsPlayedFromItsRowBackToMain()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Level = 5;                                          // the special content opens at home level 5
        AceInTeamOne();
        MatchEntryAnswers.OpenSpecials(m_Server)[2101] = new MatchEntryAnswers.Special { Minutes = 90, Plays = 3 };
        MenuMain main = EnterMain();
        GameListSPECIAL list = BattlePage<GameListSPECIAL>(main, eCONTENT.SPECIAL);
        var button = InfoButton<MatchButtonInfoSPECIAL>(list);

        UICamera.Click(ContentButton(main, eCONTENT.SPECIAL));   // the battle page's special content asks the server
        Assert.True(Until(() => list.DragPanel.DataObjectList.Count == 1), string.Join("\n", m_Errors));
        var row = (GameListSPECIALData)list.DragPanel.DataObjectList[0];
        Assert.Equal(2001, row.ChapterData.chapter_id);
        Assert.InRange((row.EndTime.Value - DateTime.Now).TotalMinutes, 89, 90);
        Assert.Equal(3, MatchManager.Instance.GetSpecialMatchInfo(2101).Value.remain_count);
        Assert.Equal(string.Format(DBManager.Instance.GetText("ui_summary_numhole"), 1), button.m_SubTitleLabel.text);

        // The chapter's row lists its special match (SMatchs 2101), whose row opens its match info; the
        // partner, the team preview's start: the Battle scene, the rival the match's eleven (its row's).
        Call(list.DragPanel.mList[0], "ItemClick");
        MenuMatchListItem match = null;
        Assert.True(Until(() => (match = list.m_ParentGroupGrid.GetComponentInChildren<MenuMatchListItem>()) != null), string.Join("\n", m_Errors));
        Assert.Equal(2101, match.m_MatchInfo.match_id);
        Call(match, "ItemClick");
        var loaded = new Func<SubScene_MatchInfo>(() => (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO));
        Assert.True(Until(() => loaded() != null && loaded().m_MainMatchInfo.LabelName.text == DBManager.Instance.GetText("smatch_na_2101")), string.Join("\n", m_Errors));
        Call(TeamPreview(main, loaded().m_MainMatchInfo), "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", m_Errors));
        Assert.Equal(2101, MatchManager.Instance.PlayMatchId);
        Assert.Equal(11, BattleInfo.Instance.RivalPlayer.m_CardList.Count);
        PlayedToItsEndBackInMain();
    }

    [Fact]
    public void ScheduleButtonOpensTheSpecialScheduleOnTheServersDate()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();
        Call(main, "ScheduleBtnClick");
        Assert.True(Until(() => SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.SPECIAL_SCHEDULE) != null), string.Join("\n", m_Errors));
        Assert.True(Got(MSG_COMMAND.CS_SERVERDATE));
        var schedule = UnityEngine.Object.FindObjectOfType<SpecialSchedule>();
        Assert.InRange((schedule.NowServerTime - DateTime.Now).TotalSeconds, -30, 30);
        SpecialScheduleItem row = schedule.SpecialScheduleItemList.Single();   // the table's one special chapter
        Assert.Equal(DBManager.Instance.GetText("ui_calendar_1"), row.LabelType.text);
        Assert.Equal(2001, schedule.ValidSChapterDataList.Single().chapter_id);
    }

    [Fact]
    public void TheNormalContentListsTheReachedChapterWhoseMatchesShowTheServersStates()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Matches.Add(new BasicMatch { MatchId = 10101, MatchStatus = (byte)eRESULT.WIN });
        Me.Matches.Add(new BasicMatch { MatchId = 10102 });        // under way; 10103 not reached
        MenuMain main = EnterMain();
        GameListNORMAL list = BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL);
        MatchManager.Instance.SetSaveShowNewLeagueMC(1001);         // its league's opening was shown before

        UICamera.Click(ContentButton(main, eCONTENT.NORMAL));
        Assert.True(Until(() => list.DragPanel.mList.Count == 1));   // chapter 1002 not reached
        var chapter = (MenuChapterListItem)list.DragPanel.mList[0];
        Assert.Equal(1001, ((GameListData)chapter.dataObject).ChapterData.chapter_id);

        Call(chapter, "ItemClick");
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf));
        Func<int, MenuMatchListItem> row = i => list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem" + i).GetComponent<MenuMatchListItem>();
        Assert.Equal(new[] { eNORMALMATCH.COMPLETE, eNORMALMATCH.PROGRESS, eNORMALMATCH.DISABLE }, Enumerable.Range(0, 3).Select(i => row(i).m_MatchTypeInfo));
    }

    [Fact]
    public void LeagueButtonOpensTheLeagueChapterAndItsRankingOfTheServersResults()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });       // the league under way (status 0)
        Me.League[0] = 6200;                                        // 6 points: 2 wins
        Me.League[1] = 3110;
        Me.League[2] = 7201;
        MenuMain main = EnterMain();
        GameListNORMAL list = BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL);
        MatchRankingPopup popup = main.m_MatchRankingPopup;

        Call(main, "LeaguePageDirectGoBtnClick");
        Assert.True(Until(() => popup.gameObject.activeSelf), string.Join("\n", m_Errors));
        Assert.Equal(1001, list.GetChapterId());
        Assert.Equal("2", popup.transform.Find("LabelRank").GetComponent<UILabel>().text);
        Assert.Equal(DBManager.Instance.GetText("match_na_1002"), popup.m_arRankObjList[0].transform.Find("LabelName").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AWonLeaguesRankingGivesTheChaptersRewardOnce()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        foreach (int id in new[] { 10101, 10102, 10103 }) Me.Matches.Add(new BasicMatch { MatchId = id, MatchStatus = (byte)eRESULT.WIN });
        Me.League[0] = 9300;                                        // three wins
        MenuMain main = EnterMain();
        GameListNORMAL list = BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL);
        MatchRankingPopup popup = main.m_MatchRankingPopup;
        Call(main, "LeaguePageDirectGoBtnClick");
        Assert.True(Until(() => popup.gameObject.activeSelf));

        Call(popup, "OkBtnClick");
        MsgBoxRewardBehaviour box = MsgBoxManager.Instance.MsgBoxReward;
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(DBManager.Instance.GetText("chapter_win_reward"), box.m_TitleLabel.text);
        Call(box, "OnClickConfirmBtn");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(0, MatchManager.Instance.PlayerLeagueResult);

        Call(main, "LeaguePageDirectGoBtnClick");                  // the league's matches again: no ranking, no reward
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf));
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void ALockedMatchIsNotEnteredAndOneOverTheStaminaOffersTheShop()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Stamina = 4;                                               // the match asks 5
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });           // the league's first match under way, the rest locked
        MenuMain main = EnterMain();
        GameListNORMAL list = BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL);
        MatchManager.Instance.SetSaveShowNewLeagueMC(1001);
        UICamera.Click(ContentButton(main, eCONTENT.NORMAL));
        Assert.True(Until(() => list.DragPanel.mList.Count == 1));
        Call(list.DragPanel.mList[0], "ItemClick");                   // the league's matches
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf));
        Func<int, MenuMatchListItem> row = i => list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem" + i).GetComponent<MenuMatchListItem>();
        Assert.Equal(eNORMALMATCH.DISABLE, row(1).m_MatchTypeInfo);
        MsgBoxYNBehaviour notice = MsgBoxManager.Instance.MsgBoxNotice;

        Call(row(1), "ItemClick");
        Assert.False(notice.gameObject.activeSelf);
        Call(row(0), "ItemClick");
        Assert.True(notice.gameObject.activeSelf);
        Assert.Equal(0, MatchManager.Instance.m_PlayStartChapterId);   // neither was entered

        PlayerAssetManager.Instance.AssetInfo.Stamina = 5;
        Call(row(0), "ItemClick");
        Assert.Equal(1001, MatchManager.Instance.m_PlayStartChapterId);
        Assert.Equal(eCONTENT.NORMAL, MatchManager.Instance.m_PlayStartContent);
    }

    [Fact]
    public void TheMatchInfosGoChecksTheStaminaBeforeTheFriendList()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Matches.Add(new BasicMatch { MatchId = 10101 });                  // the league's first match, under way
        MenuMain main = EnterMain();
        GameListNORMAL list = BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL);
        MainMatchInfo info = MatchInfo(main, list);
        PlayerAssetManager.Instance.AssetInfo.Stamina = 4;             // spent meanwhile: the match asks 5

        Call(info, "BattleGoButtonClick");
        Assert.True(MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf);
        Assert.False(list.LoadedMainMatchInfo);
        PlayerAssetManager.Instance.AssetInfo.Stamina = 5;
        Call(info, "BattleGoButtonClick");
        Assert.True(list.LoadedMainMatchInfo);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_FRIEND_AND_RECOMMEND)), string.Join("\n", m_Errors));   // the friends to play with
    }

    [Fact]
    public void AWonMatchsMissionsAreTakenAllAtOnceFromItsInfoAndNotAskedAgain()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        var won = new BasicMatch { MatchId = 10101, MatchStatus = (byte)eRESULT.WIN };
        won.sMission.MissionStatus = new byte[] { 1, 1, 0 };          // two missions done, not taken
        won.sMission.Value = new ushort[3];
        Me.Matches.Add(won);
        ProgressionAnswers.State(Me).MatchMissions[10101] = won.sMission.MissionStatus;
        MenuMain main = EnterMain();
        MainMatchInfo info = MatchInfo(main, BattlePage<GameListNORMAL>(main, eCONTENT.NORMAL));
        MatchInfoBattle free = info.ParentBattleInfo.Find("FREE").GetComponent<MatchInfoBattle>();   // the won chapter's panel
        Assert.True(free.gameObject.activeSelf);

        Call(free, "AllReceiveBtnClick");
        MsgBoxRewardBehaviour box = MsgBoxManager.Instance.MsgBoxReward;
        Assert.True(Until(() => box.gameObject.activeSelf), string.Join("\n", m_Errors));
        Assert.True(Until(() => MatchManager.Instance.GetMatchInfo(10101).Value.sMission.MissionStatus[0] == 2));   // the match's update
        Assert.Equal(new byte[] { 2, 2, 0 }, MatchManager.Instance.GetMatchInfo(10101).Value.sMission.MissionStatus);
        Call(box, "OnClickConfirmBtn");
        Call(free, "AllReceiveBtnClick");                            // nothing left to take: nothing asked
        for (int i = 0; i < 20; i++) Engine.Frame();
        lock (m_Server.Received) Assert.Single(m_Server.Received, c => c == MSG_COMMAND.CS_MISSION_REWARD_ALL);
    }

    [Fact]
    public void TheSpecialContentIsLockedBelowHomeLevelFive()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.Level = 4;
        MenuMain main = EnterMain();
        BattlePage<GameListSPECIAL>(main, eCONTENT.SPECIAL);
        GameObject button = ContentButton(main, eCONTENT.SPECIAL);
        Assert.True(button.GetComponent<MenuContent>().lockObj.activeSelf);

        UICamera.Click(button);
        for (int i = 0; i < 20; i++) Engine.Frame();
        Assert.False(Got(MSG_COMMAND.CS_REFRESH_SPECIAL_MATCH));
        Assert.Equal(eCONTENT.NOTHING, main.eGameContent);
    }
}
