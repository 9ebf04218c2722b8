using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The player-against-player contents (colosseum, PVP league, arena, globe shop, all-star rooms), each
// from its button through the request, the server stand-in's reply and the handler's result (the
// colosseum's and the arena's matches played to their end); then the rules they rest on. The opponents are other players of the
// server stand-in.
public class PvpTests : OnlineTests
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A player at home level 8 (the colosseum opens there) whose team has its ace (the colosseum's
    /// info shows it), logged in, in the main scene.</summary>
    MenuMain ColosseumPlayer()
    {
        Me.Level = 8;
        Me.Teams[0].iCardHandle[0] = Me.AddCard(10101, 5).iHandle;
        Me.Teams[0].iAceIndex = 0;
        LogIn();
        return MainScene();
    }

    /// <summary>The main menu's colosseum: the battle page's colosseum button asks the
    /// colosseum's info, shown on the colosseum list's info screen.</summary>
    GameListColosseumInfo Colosseum(MenuMain main, int asked = 0)
    {
        Call(main, "LeftArrowClick");
        UICamera.Click(main.gameContents.transform.Find("ContentButton_" + (int)eCONTENT.COLOSSEUM).gameObject);
        Settle(MSG_COMMAND.CS_COLOSSEUM_INFO, asked);
        GameListCOLOSSEUM list = main.gameList.transform.Find(eCONTENT.COLOSSEUM.ToString()).GetComponent<GameListCOLOSSEUM>();
        Assert.True(list.GameListObject.activeInHierarchy);
        return list.GameListObject.GetComponent<GameListColosseumInfo>();
    }

    [Fact]
    public void ColosseumInfoThenAWonMatchCountsInTheRanking()
    {
        Other("Kim");
        MenuMain main = ColosseumPlayer();
        Colosseum(main);
        ColosseumManager colo = Singleton<ColosseumManager>.Instance;
        Assert.Equal(0, colo.Rank);
        Assert.Equal(2, colo.MaxList);
        Assert.True(colo.RemainMinutes > 0);
        Assert.Equal(5101, colo.Match);                          // the colosseum's first match (CMatchs)

        CS_ColosseumComplete done = new CS_ColosseumComplete();   // as the battle's end reports a win
        done.match_id = 5101;
        done.point = 3;
        done.lose_point = 1;
        done.score = 1200;
        Send(done, MSG_COMMAND.CS_COLOSSEUM_COMPLETE);
        Assert.Equal(5101, colo.CompleteMsg.match_id);

        Call(main, "onGoToMain");                                 // back on the battle page, the colosseum again
        Colosseum(main, 1);
        Assert.Equal(1, colo.Rank);
        Assert.Equal(5102, colo.Match);                          // the next one
        Assert.Equal(1200, colo.arRankList[0].score);
        Assert.Equal("Me", Util.GetStringTrimNull(colo.arRankList[0].strNickName));
    }

    [Fact]
    public void AColosseumMatchFromItsStartIsPlayedToItsEndWhoseResultTheServerKeepsAndBackOnTheColosseum()
    {
        GameListColosseumInfo info = Colosseum(ColosseumPlayer());
        Assert.True(UICamera.Click(info.ParentBattleInfo.Find("GroupBtn/BtnBattleStart").gameObject));
        SubScene_MatchInfo scene = null;
        Assert.True(Until(() => (scene = (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO)) != null), string.Join("\n", Errors));
        Assert.True(Until(() => scene.m_MainMatchInfo.LabelName.text.EndsWith(DBManager.Instance.GetText("cmatch_na_5101"))), string.Join("\n", Errors));   // after the colosseum's title
        Engine.Run(20);

        // Go: the team preview, whose start (CS_ColosseumStart) loads the Battle scene against the match's
        // eleven (CMatchs 5101's row).
        Call(scene.m_MainMatchInfo, "BattleGoButtonClick");
        MenuMain main = MenuMain.instance;
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", Errors));
        Call(main.teamformationView, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", Errors));
        Assert.True(Got(MSG_COMMAND.CS_COLOSSEUM_START));
        Assert.Equal(11, BattleInfo.Instance.RivalPlayer.m_CardList.Count);

        // Played by taps to its end: the complete, whose win (more goals) the server keeps with the client's score.
        Assert.True(TapTheFirstCommandUntilTheEnd(20000), string.Join("\n", Errors));
        Assert.True(Until(() => Got(MSG_COMMAND.CS_COLOSSEUM_COMPLETE) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), string.Join("\n", Errors));
        var mine = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
        bool won = mine.Score > BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL).Score;
        Assert.Equal(won ? 1 : 0, PvpAnswers.Of(Me).ColoMatch);
        Assert.Equal(won ? BattlePlayManager.Instance.GetMatchTotalPoint(mine) : 0, PvpAnswers.Of(Me).ColoScore);
        // The end popups' taps: main, on the battle page's colosseum again.
        Assert.True(TapThroughTheEndPopups(() => Engine.SceneRequests.Last() == "main" && MenuMain.instance != null), string.Join("\n", Errors));
        Assert.True(Until(() => Engine.SceneRequests.Last() == "main" && MenuMain.instance != null && MenuMain.instance.eGameContent == eCONTENT.COLOSSEUM), string.Join("\n", Errors));
        Assert.Equal(eMAINPAGE.BATTLE, MenuMain.instance.CurPage);
    }

    [Fact]
    public void ColosseumRankPagesStopAtTheirBoundsAndAFreeResetIsUsedOnce()
    {
        for (int i = 0; i < 7; i++) Other("P" + i);
        GameListColosseumInfo info = Colosseum(ColosseumPlayer());
        Call(info, "LeftPageBtnClick");              // before the first page: nothing asked
        Set(info, "CurMaxList", 8);                  // 8 ranked: pages 0 and 1
        Set(info, "CurPage", 1);
        Call(info, "RightPageBtnClick");             // past the last page: nothing asked
        for (int i = 0; i < 10; i++) Engine.Frame();
        Assert.False(Got(MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE));
        Set(info, "CurPage", 1);
        Call(info, "LeftPageBtnClick");
        Settle(MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE);
        Assert.Equal(0, Field<int>(info, "CurPage"));

        Call(info, "OkColosseumInfoReset");
        Settle(MSG_COMMAND.CS_COLOSSEUM_RESET);
        Assert.Equal(0, PvpAnswers.Of(Me).ColoFreeReset);
        Call(info, "OkColosseumInfoReset");
        Settle(MSG_COMMAND.CS_COLOSSEUM_RESET, 1);
        Assert.Equal(0, PvpAnswers.Of(Me).ColoFreeReset);
    }

    /// <summary>A player at home level 10 (the PVP content opens there) with his PVP team (the fifth
    /// formation, the server's team 4): ten cards with an ace and the support card the server keeps
    /// (SC_AllTeamData.support_card_sid), of the given level.</summary>
    void PvpTeam(ushort lv = 5)
    {
        Singleton<PVPManager>.Instance.Initialize();   // a new run: the login scene starts it (on the arena)
        Me.Level = 10;
        int[] ids = { 10601, 10501, 10502, 10503, 10401, 10402, 10403, 10301, 10302, 10101 };
        for (int i = 0; i < ids.Length; i++) Me.Teams[4].iCardHandle[i] = Me.AddCard(ids[i], lv).iHandle;
        Me.Teams[4].iAceIndex = 0;
        PvpAnswers.Of(Me).SupportCard = Me.AddCard(10201, lv).iHandle;
    }

    /// <summary>The PVP screen from the main menu: the battle page's PVP button opens it on the arena (the
    /// PVP manager's first type), the PVP sub-scene.</summary>
    GameListLEAGUEInfo Arena()
    {
        MenuMain main = MainScene();
        Call(main, "LeftArrowClick");
        UICamera.Click(main.gameContents.transform.Find("ContentButton_" + (int)eCONTENT.PVP).gameObject);
        Settle(MSG_COMMAND.CS_ARENA_INFO);
        SubScene_PVP pvp = null;
        Assert.True(Until(() => (pvp = (SubScene_PVP)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP)) != null), string.Join("\n", Errors));
        Engine.Frame();
        return pvp.PVPLeagueInfo;
    }

    /// <summary>The PVP screen's league tab, which asks the league's info.</summary>
    GameListLEAGUEInfo League()
    {
        GameListLEAGUEInfo info = Arena();
        Assert.True(UICamera.Click(info.BtnRadioLeague.gameObject));
        Settle(MSG_COMMAND.CS_GALAXY_INFO);
        return info;
    }

    [Fact]
    public void LeagueShowsTheBracketTheRankingAndAWinMovesUpARound()
    {
        PlayerRecord kim = Other("Kim");
        PvpAnswers.Of(kim).PvpScore = 40;
        PlayerRecord lee = Other("Lee");           // the pairing beside: the higher score goes on
        PvpAnswers.Of(lee).PvpScore = 30;
        Other("Park");
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = League();

        PVPLeagueManager league = Singleton<PVPLeagueManager>.Instance;
        Assert.Equal((byte)eMatchStep.STEP_FINAL, league.NowStage);
        Assert.Equal(0, league.NowLeagueFloor);
        Assert.Equal(kim.UserHandle, league.GetMatchTargetSlotInfo().sid);
        Call(info, "ShowPVPRankingBtnClick");
        Settle(MSG_COMMAND.CS_GALAXY_RANK);
        Assert.Equal(4, league.UserRank);                                  // after Kim, Lee and Park (a tie: who came first)
        Assert.Equal("Kim", Util.GetStringTrimNull(league.PageRanker[0].nickname));

        // The match's target (its reply leaves the PVP screen for the match's info), then its end.
        Send(new CS_GalaxyMatchTarget { target_sid = kim.UserHandle }, MSG_COMMAND.CS_GALAXY_MATCH_TARGET);
        Send(new CS_GalaxyMatchComplete { target_sid = kim.UserHandle, result = (byte)eResult.WIN, match_score = 50 }, MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE);
        Assert.NotNull(league.MatchCompleteMsg);
        Send(new CS_GalaxyInfo(), MSG_COMMAND.CS_GALAXY_INFO);
        Assert.Equal((byte)eMatchStep.STEP_BESTOF4_LEAGUE, league.NowStage);
        Assert.Equal(1, league.NowLeagueFloor);
        Assert.Equal(50, Singleton<PVPManager>.Instance.PVPScore);
        Assert.Equal(lee.UserHandle, league.GetMatchTargetSlotInfo().sid);   // the next round: the pairing beside's winner
        Assert.Equal("Lee", info.ParentLeagueInfo.Find("GroupStart/BattleInfo/RightInfo/LabelName").GetComponent<UILabel>().text);
        Assert.Empty(Errors);
    }

    [Fact]
    public void WithoutASupportCardThePvpButtonOffersTheCardManagerInstead()
    {
        PvpTeam();
        PvpAnswers.Of(Me).SupportCard = 0;
        LogIn();
        MenuMain main = MainScene();
        Call(main, "LeftArrowClick");
        UICamera.Click(main.gameContents.transform.Find("ContentButton_" + (int)eCONTENT.PVP).gameObject);
        Assert.True(MsgBoxManager.Instance.MsgBoxPVPEnterNotice.gameObject.activeSelf);
        for (int i = 0; i < 10; i++) Engine.Frame();
        Assert.False(Got(MSG_COMMAND.CS_ARENA_INFO) || Got(MSG_COMMAND.CS_GALAXY_INFO));
    }

    [Fact]
    public void LeagueResetWhileAWaitIsLeftIsPaidInStones()
    {
        Me.Stone = 7;
        PvpAnswers.Of(Me).RemainResetTime = PvpAnswers.LeagueResetWait;   // reset an hour ago
        Other("Kim");                              // the arena's target: the PVP screen opens on the arena
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = League();
        Assert.Equal(PvpAnswers.LeagueResetWait, Singleton<PVPLeagueManager>.Instance.RemainResetTime);
        Call(info, "ActionResetOK");              // the yes of the reset box: is_pay as the wait says
        Settle(MSG_COMMAND.CS_GALAXY_LEAGUE_RESET);
        Assert.Equal(7 - PvpAnswers.LeagueResetCost, Me.Stone);
        Assert.Equal(7 - PvpAnswers.LeagueResetCost, PlayerAssetManager.Instance.Cash);
        Assert.Equal((byte)eMatchStep.STEP_FINAL, PvpAnswers.Of(Me).League);
    }

    [Fact]
    public void ArenaListsTheOthersAndAWinAddsToTheStreak()
    {
        PlayerRecord kim = Other("Kim", 10201);
        PvpTeam(20);                                                 // at their top level, against Kim's level 5
        Me.Cost = 60;                                                // the PVP team's cost (the start's check)
        LogIn();
        GameListLEAGUEInfo info = Arena();
        PVPArenaManager arena = Singleton<PVPArenaManager>.Instance;
        Assert.Equal(kim.UserHandle, arena.ArenaPlayerList.Single().target_sid);
        CPVPArenaItem row = info.PVPArenaItemList.Single();
        Assert.Equal("Kim", row.LabelName.text);
        Assert.True(row.ParentTry.gameObject.activeSelf);          // not yet tried

        Assert.True(UICamera.Click(row.ParentTry.gameObject));
        Settle(MSG_COMMAND.CS_ARENA_TARGET_INFO);
        Assert.Equal(kim.UserHandle, arena.ArenaMatchTargetSID);
        Assert.Equal(10201, arena.GetTargetAceInfo().CharInfo.Ch_ID);

        SubScene_MatchInfo matchInfo = null;                         // the match's preview
        Assert.True(Until(() => (matchInfo = (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO)) != null), string.Join("\n", Errors));
        Engine.Run(20);
        Call(matchInfo.m_MainMatchInfo, "BattleGoButtonClick");     // Go: Kim's team, its empty places the game's extra cards
        Assert.True(Until(() => MenuMain.instance.teamformationView != null && MenuMain.instance.teamformationView.IsOpen), string.Join("\n", Errors));
        Assert.Empty(Errors);
        Call(MenuMain.instance.teamformationView, "StartBtnClick");       // the team preview's start: the Battle scene
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", Errors));
        Assert.True(Got(MSG_COMMAND.CS_ARENA_MATCH_START));

        // Played to its end by taps (won at most of the draws, which follow the match's start time; a goal
        // ends it); its end sends the complete.
        Assert.True(TapTheFirstCommandUntilTheEnd(20000));
        bool won = BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN;
        Assert.True(Until(() => Got(MSG_COMMAND.CS_ARENA_MATCH_COMPLETE) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), string.Join("\n", Errors));
        Assert.Equal(won ? PVPArenaManager.c_nWinGP : 0, arena.ArenaMatchCompleteMsg.earn_gp);
        // The result popup's close, the clear (or lose) popup's taps: main, which opens the PVP screen on the arena again.
        Assert.True(TapThroughTheEndPopups(() => Engine.SceneRequests.Last() == "pvp" && MenuMain.instance != null && Count(MSG_COMMAND.CS_ARENA_INFO) == 2), string.Join("\n", Errors));
        Settle(MSG_COMMAND.CS_ARENA_INFO, 1);
        Assert.Equal(won ? 1 : 0, arena.Victories);                  // a win adds to the streak, a loss ends it

        SubScene_PVP pvp = (SubScene_PVP)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);
        Call(pvp.PVPLeagueInfo, "OkArenaRefresh");                   // the yes of the refresh box: a new list ends the streak
        Assert.True(Until(() => arena.Victories == 0));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ArenaStreakBonusIsTheTablesRowCappedAtItsLast()
    {
        ArenaBonus last = DBManager.Instance.GetMaxArenaBonus();
        PvpAnswers.Of(Me).ArenaWins = (short)(last.Key + 5);
        Other("Kim");
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = Arena();
        Assert.True(UICamera.Click(info.ParentPVPArena.Find("VictoriesInfoBtn").gameObject));
        CPVPArenaVictoriesPopup popup = info.ParentArenaPopup.GetComponentInChildren<CPVPArenaVictoriesPopup>();
        Assert.Equal(DBManager.Instance.GetText(last.AB_Bonus_Text_Symbol), popup.LabelNextVictories.text);
        Assert.Equal((last.Key + 5).ToString(), popup.LabelVictories.text);
    }

    [Fact]
    public void GlobeShopRefillsForStonesOnlyWhenNoGlobeIsLeft()
    {
        Me.Stone = PvpAnswers.GlobeCost;
        PvpAnswers.Of(Me).Globe = 0;
        Other("Kim");                              // the arena's target: the PVP screen opens on the arena
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo receiver = League();
        Call(receiver, "BattleStartBtnClick");           // no globe left: the league's start opens the globe shop
        CPVPGlobeShopPopup shop = receiver.ParentLeaguePopup.GetComponentInChildren<CPVPGlobeShopPopup>();
        Call(shop, "OkBtnClick");
        Settle(MSG_COMMAND.CS_SHOP_GLOBE);
        Assert.True(Until(() => PlayerAssetManager.Instance.Globe == PvpAnswers.GlobeRefill));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
        Assert.Equal("ui_pvp_battleball_complete", Notice);

        CloseNotice();
        shop = ((GameObject)UnityEngine.Object.Instantiate(receiver.PrefabGlobeShopPopup)).GetComponent<CPVPGlobeShopPopup>();   // as an arena row opens it
        shop.NetworkReceiver = receiver;
        Call(shop, "OkBtnClick");
        Settle(MSG_COMMAND.CS_SHOP_GLOBE, 1);
        Assert.Equal("ui_pvp_battleball_existence_error", Notice);
    }

    /// <summary>A room another player made for an all-star match (RMatchs 4101), with the given slots taken by his cards.</summary>
    PvpAnswers.Room RoomOf(PlayerRecord owner, int taken)
    {
        PvpAnswers.Room room = new PvpAnswers.Room { Sid = 77, Owner = owner, MatchId = 4101 };
        for (int i = 0; i < taken; i++)
        {
            room.Slots[i] = owner.AddCard(10101).iHandle;
            room.Members[i] = owner;
        }
        PvpAnswers.Rooms(Server).Add(room);
        return room;
    }

    /// <summary>The main scene, and the all-star room panel opened for the room: the allstar sub-scene's, loaded
    /// as the code loads it on first use (AllStarRoomPanelExt).</summary>
    static AllStarRoomPanel OpenRoom(BasicAllStarRoomInfo room)
    {
        MainScene();
        MenuMain.instance.AllStarRoomPanel.OpenForJoinRoomSafe(room);
        Assert.True(Until(() => MenuMain.instance.AllStarRoomPanel != null));
        return MenuMain.instance.AllStarRoomPanel;
    }

    [Fact]
    public void AllStarRoomIsListedEnteredAndJoinedWithACard()
    {
        PvpAnswers.Room room = RoomOf(Other("Kim"), 1);
        BasicCard mine = Me.AddCard(10201);
        LogIn();
        NetworkManager.Instance.ReqAllStarList();
        Settle(MSG_COMMAND.CS_ALLSTAR_LIST);
        BasicAllStarRoomInfo listed = MatchManager.Instance.dicAllStarRoomInfo[room.Sid];
        Assert.Equal(1, listed.join_count);

        AllStarRoomPanel panel = OpenRoom(listed);
        Settle(MSG_COMMAND.CS_ENTER_ROOM);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(1, panel.m_Formation.EnterRoomInfo.my_reservation_index);

        AllStarFormation formation = panel.m_Formation;
        CardListUIContent chosen = formation.m_CardListUI.m_CardContentList.First(c => c.CardInfo != null && c.CardInfo.Handle == mine.iHandle);
        Assert.True(UICamera.Click(chosen.gameObject));                  // the card in the room's card list
        Call(formation.m_CardManagePopupUI, "OnClickMainBtn");           // its popup's select
        Call(MsgBoxManager.Instance.MsgBoxYN_AllStar, "OnClickYesBtn");   // the yes of the select box
        Settle(MSG_COMMAND.CS_ALLSTAR_JOIN);
        Assert.Equal(mine.iHandle, room.Slots[1]);
        Assert.Same(Me, room.Members[1]);
    }

    [Fact]
    public void AFullAllStarRoomIsNotOpened()
    {
        PvpAnswers.Room room = RoomOf(Other("Kim"), PvpAnswers.RoomSlots);
        LogIn();
        AllStarRoomPanel panel = OpenRoom(new BasicAllStarRoomInfo { room_sid = room.Sid });
        Settle(MSG_COMMAND.CS_ENTER_ROOM);
        Assert.False(panel.gameObject.activeSelf);
        Assert.DoesNotContain(Me, room.Reserved);
    }

    [Fact]
    public void ColosseumRewardBeforeTheSeasonEndsIsOnStandby()
    {
        GameListColosseumInfo info = Colosseum(ColosseumPlayer());
        Call(info, "PrevSeasonRewardBtnClick");
        Settle(MSG_COMMAND.CS_COLOSSEUM_REWARD);
        Assert.Equal("ui_arena_reward_standby", Notice);
        Assert.Equal(-1, Singleton<ColosseumManager>.Instance.RewardType);
    }

    [Fact]
    public void LeagueRewardIsTakenAndThePopupCloses()
    {
        PlayerRecord kim = Other("Kim");
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = League();
        PVPLeagueManager league = Singleton<PVPLeagueManager>.Instance;
        Send(new CS_GalaxyMatchComplete { target_sid = kim.UserHandle, result = (byte)eResult.LOSE, match_score = 20 }, MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE);
        Assert.True(league.LeagueComplete);                           // a match lost: the league's end
        CPVPRewardPopup popup = info.ParentLeaguePopup.GetComponentInChildren<CPVPRewardPopup>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("20", popup.ParentTotalPoint.Find("LabelPoint").GetComponent<UILabel>().text);
        Assert.True(UICamera.Click(popup.transform.Find("RewardBtn").gameObject));
        Settle(MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD);
        Assert.False(league.LeagueComplete);
        Assert.True(popup == null);   // destroyed
    }

    [Fact]
    public void TheRewardPopupsResetStartsTheLeagueAgainAndTheBackKeyLeavesThePvpScreen()
    {
        PlayerRecord kim = Other("Kim");
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = League();
        Send(new CS_GalaxyMatchComplete { target_sid = kim.UserHandle, result = (byte)eResult.LOSE, match_score = 20 }, MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE);
        CPVPRewardPopup popup = info.ParentLeaguePopup.GetComponentInChildren<CPVPRewardPopup>();
        Assert.True(UICamera.Click(popup.transform.Find("ResetBtn").gameObject));   // the reward, and the screen's reset box
        Settle(MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD);
        Engine.Call(MsgBoxManager.Instance.MsgBox2Btn, "OnClick1stBtn", null, out bool found);   // its yes: a free reset
        Assert.True(found);
        Settle(MSG_COMMAND.CS_GALAXY_LEAGUE_RESET);
        Assert.Equal((byte)eMatchStep.STEP_FINAL, PvpAnswers.Of(Me).League);
        Assert.Equal(PvpAnswers.LeagueResetWait, PvpAnswers.Of(Me).RemainResetTime);

        Input.KeysDown.Add(KeyCode.Escape);                                         // the device's back key
        Engine.Frame();
        Assert.True(Until(() => SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP) == null), string.Join("\n", Errors));
        Assert.Equal(eCONTENT.NOTHING, MenuMain.instance.eGameContent);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LeagueWinsWhileAwayArePaidAndShownInTheirPopup()
    {
        Me.Gold = 1000;
        PvpAnswers.Of(Me).AwayWins = 3;
        PvpAnswers.Of(Me).AwayGold = 300;
        Other("Kim");                              // the arena's target: the PVP screen opens on the arena
        PvpTeam();
        LogIn();
        GameListLEAGUEInfo info = League();
        PVPLeagueManager league = Singleton<PVPLeagueManager>.Instance;
        Assert.True(Until(() => league.AwayReward));
        Assert.Equal(3, league.AwayRewardMsg.away_win_cnt);
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Gold == 1300));

        info.UpdatePVPLeagueInfo();   // the league screen queues the popup and shows it
        CPVPAwayWinPopup popup = Field<GameObject>(info, "AwayWinRewardPopupObject").GetComponent<CPVPAwayWinPopup>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("300", popup.LabelGold.text);
        Assert.Equal("1000", popup.LabelPrev.text);
        Call(popup, "CloseBtnClick");
        Assert.False(league.AwayReward);
        Send(new CS_GalaxyInfo(), MSG_COMMAND.CS_GALAXY_INFO);   // told once
        Assert.False(league.AwayReward);
    }

    [Fact]
    public void TheRoomThePlayerMadeIsHisAllStarRoomAndOthersAreCounted()
    {
        PvpAnswers.Room mine = RoomOf(Me, 1);                          // made after a match (MatchEndTests)
        PvpAnswers.Rooms(Server).Add(new PvpAnswers.Room { Sid = 78, Owner = Other("Kim"), MatchId = 4101 });
        LogIn();
        bool told = false;
        MatchManager.Instance.Send_CS_MyAllStar(() => told = true);   // as the all-star info asks (MatchButtonInfoALLSTAR.Reset)
        Assert.True(Until(() => told));
        Assert.True(MatchManager.Instance.MyAllStarRoomInfo.IsExist);
        Assert.Equal(mine.Sid, MatchManager.Instance.MyAllStarRoomInfo.SID);
        Assert.Equal(1, MatchManager.Instance.OtherAllStarRoomCnt);
        MatchManager.Instance.MyAllStarRoomInfo.Clear();              // the client's room outlives the test
    }
}
