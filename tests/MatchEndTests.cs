using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What follows a match's end: the Battle scene's state machine put in its end state with a score on
// the match (as the time-over state does), the complete sent to the server's stand-in and its reply,
// the result popup, the clear popup with the reply's rewards (or the lose popup), and the way back to
// the main scene; a rank-up's effect and reward popup; an all-star enemy the reply brings out, its
// room made and the room's match played; a league the reply opens, shown opening in the league list;
// then the rules the flow rests on.
public class MatchEndTests : MainSceneFixture, IDisposable
{
    void IDisposable.Dispose()
    {
        Singleton<FlagManager>.Instance.ClearPowerfulEnemy();   // an all-star enemy's flags and room outlive the test
        MatchManager.Instance.MyAllStarRoomInfo.Clear();
        Dispose();
    }

    /// <summary>Logs in, then plays the match to its end (Play); a win gives the gold and exp its row names (Matchs: 100, 50).</summary>
    void EndMatch(int matchId, int mine, int theirs, eCHAPTER kind = eCHAPTER.NORMAL)
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        LogIn();
        Play(matchId, mine, theirs, kind);
    }

    /// <summary>Loads the Battle scene for the match as the host does and ends it with the score given
    /// at time-over (the fight's end: ChangeBattleState(STATE_TIMEOVER), which moves on to
    /// STATE_STAGEEND); waits for the server's reply.</summary>
    void Play(int matchId, int mine, int theirs, eCHAPTER kind = eCHAPTER.NORMAL)
    {
        int sent = Completes();
        BattleInfo info = Singleton<BattleInfo>.Instance;
        info.UserPlayer = new Player();
        info.RivalPlayer = new Enemy();
        info.SetPlayerCards(BattleTests.Team(10), FormationType.f433);
        info.SetRivalCards(BattleTests.Team(1), FormationType.f433);
        Match match = DBManager.Instance.GetGameMatch(matchId);
        Chapter chapter = DBManager.Instance.GetChapterDic(eCONTENT.NORMAL).Values.Cast<Chapter>().First(c => c.matchs.Contains(matchId));
        info.SetMatchData(kind == eCHAPTER.ARENA ? eCONTENT.PVP : eCONTENT.NORMAL, kind, chapter, match, eWEATHER.NONE, match.match_background);
        Scenes.Load("Battle");
        Engine.Frame();
        BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER).Score = mine;
        BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL).Score = theirs;
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_TIMEOVER);
        Assert.True(Until(() => BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND));
        Assert.True(Until(() => Completes() > sent && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0));
    }

    int Completes() { lock (m_Server.Received) return m_Server.Received.Count(c => c == MSG_COMMAND.CS_MATCH_COMPLETE || c == MSG_COMMAND.CS_ARENA_MATCH_COMPLETE); }

    /// <summary>The result popup's close button: the clear popup comes up in its place.</summary>
    static BattleClearPopup CloseResult()
    {
        BattleResultPopup result = PopupPanelManager.Instance.TransformResult.GetComponent<BattleResultPopup>();
        Assert.True(result.gameObject.activeSelf);
        Engine.Run(10);
        Call(result, "CloseBtnClick");
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        Assert.True(clear.gameObject.activeSelf);
        return clear;
    }

    /// <summary>Once the clear popup's numbers are up: a click turns the rewards, the next closes it.</summary>
    static void ClickThrough(BattleClearPopup clear)
    {
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));
        Call(clear, "AlphaClearPopupBtnClick");
        Engine.Run(10);                              // the boxes turn 0.2 s apart
        Call(clear, "AlphaClearPopupBtnClick");
    }

    static string Text(Transform parent, string path) { return parent.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void AWonMatchsCompleteShowsTheClearPopupWithTheRepliesRewardsAndReturnsToMain()
    {
        Me.Teams[0].iCardHandle[0] = Me.AddCard(10101, 5).iHandle;     // team 1, the forward's first place
        Singleton<BattleInfo>.Instance.SelectedTeamIdx = 1;             // as the match's start sets it
        EndMatch(10101, 2, 1);
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        Assert.True(PopupPanelManager.Instance.TransformResult.Find("MovePopup/SymbolResult/Win").gameObject.activeSelf);
        Assert.Equal(100, Singleton<BattleInfo>.Instance.GoldGained);
        Assert.Equal(Me.Gold, PlayerAssetManager.Instance.AssetInfo.Gold);   // the gold held, with the win's
        Transform data = PopupPanelManager.Instance.TransformResult.Find("MovePopup/LabelData");
        Assert.True(Until(() => !data.Find("Rival/MVP").gameObject.activeSelf));    // the MVP mark after its effect
        Assert.True(data.Find("Player/MVP").gameObject.activeSelf);                 // on the winner's side

        BattleClearPopup clear = CloseResult();
        Assert.True(Until(() => Text(clear.ParentClearPopup, "GroupGold/LabelGold") == "100"));
        Assert.Equal("50", Text(clear.ParentClearPopup, "GroupExp/LabelExp"));
        BattleClearCardContent[] cards = clear.CardContentsPanel.m_CardContents;   // the team's cards, in the server's slot order
        Assert.Equal("+50", cards[0].m_ExpLabel.text);
        Assert.True(Until(() => cards[0].m_CardContent.CardInfo.Exp == 50));          // its gauge fills from 0 to the card's exp
        Assert.True(cards[0].gameObject.activeSelf);
        Assert.False(cards[1].gameObject.activeSelf);
        ClickThrough(clear);
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
        Assert.True(Until(() => MenuMain.instance != null));
        Assert.Equal(new[] { "loading", "main" }, Engine.SceneRequests.TakeLast(2));
    }

    [Fact]
    public void ALostMatchShowsTheLosePopupWhoseCloseReturnsToMain()
    {
        EndMatch(10101, 0, 2);
        Assert.Equal(eSTAGERESULT.LOSE, BattlePlayManager.Instance.StageResult);
        Assert.True(PopupPanelManager.Instance.TransformResult.Find("MovePopup/SymbolResult/Lose").gameObject.activeSelf);

        ClickThrough(CloseResult());
        BattleLosePopup lose = PopupPanelManager.Instance.BattleLosePopup;
        Assert.True(lose.gameObject.activeSelf);
        Assert.DoesNotContain("loading", Engine.SceneRequests);
        Call(lose, "CloseBtnClick");
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
        Assert.Contains("loading", Engine.SceneRequests);
    }

    [Fact]
    public void OnceTheLosePopupsDontShowAgainIsTickedTheNextLossGoesStraightToMain()
    {
        EndMatch(10101, 0, 2);
        ClickThrough(CloseResult());
        BattleLosePopup lose = PopupPanelManager.Instance.BattleLosePopup;
        Engine.Frame();
        UICamera.Click(lose.m_DontShowBtn.gameObject);
        Call(lose, "CloseBtnClick");
        Assert.True(Until(() => MenuMain.instance != null));

        Play(10101, 1, 3);
        ClickThrough(CloseResult());
        Assert.False(PopupPanelManager.Instance.BattleLosePopup.gameObject.activeSelf);
        Assert.Equal(2, Engine.SceneRequests.Count(s => s == "loading"));
    }

    [Fact]
    public void ALevelScoreIsADrawThatGoesBackToMainWithoutTheLosePopup()
    {
        EndMatch(10101, 1, 1);
        Assert.Equal(eSTAGERESULT.DRAW, BattlePlayManager.Instance.StageResult);
        Assert.True(PopupPanelManager.Instance.TransformResult.Find("MovePopup/SymbolResult/Draw").gameObject.activeSelf);
        Assert.Equal(0, Singleton<BattleInfo>.Instance.GoldGained);       // the server gives a win's gold only

        ClickThrough(CloseResult());
        Assert.False(PopupPanelManager.Instance.BattleLosePopup.gameObject.activeSelf);
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    [Fact]
    public void TheClearPopupTakesNoClickUntilItsNumbersAreUp()
    {
        EndMatch(10102, 2, 1);                           // a match that gives no card (no new card's show on the way home)
        BattleClearPopup clear = CloseResult();
        Call(clear, "AlphaClearPopupBtnClick");
        Call(clear, "BackBtnClick");
        Assert.False(clear.IsValidInfoPopup());
        Assert.NotEqual(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);

        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));   // 2.45 s on
        Call(clear, "BackBtnClick");                // the back button skips the rewards' turn
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    [Fact]
    public void ARankUpShowsTheRankUpEffectThenTheRankUpRewardPopup()
    {
        EndMatch(10102, 3, 0);                        // a win's 50 exp (its row's): rank 1 needs 100
        Assert.Equal(1, PlayerAssetManager.Instance.AssetInfo.HomeLv);
        ClickThrough(CloseResult());
        Assert.True(Until(() => MenuMain.instance != null));
        Play(10102, 3, 0);                            // 100: rank 2
        Assert.Equal(2, PlayerAssetManager.Instance.AssetInfo.HomeLv);
        Assert.Equal(1, PlayerAssetManager.Instance.EffectHomeLv);

        BattleClearPopup clear = CloseResult();
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));
        Assert.Equal("1", Text(clear.ParentClearPopup, "LabelRank"));      // the old rank while the bar fills
        Assert.True(Until(() => clear.RankUpEff.gameObject.activeSelf));
        Assert.Equal("2", Text(clear.ParentClearPopup, "LabelRank"));
        Assert.Equal("2", clear.RankUpEff.m_RankLabel.text);
        Call(clear, "AlphaClearPopupBtnClick");     // no click while the rank-up plays
        Assert.False(clear.IsValidInfoPopup());
        Assert.True(Until(() => !clear.RankUpEff.gameObject.activeSelf));
        RankUpRewardPopup reward = PopupPanelManager.Instance.TransformRankupReward.GetComponent<RankUpRewardPopup>();
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal("2", Text(reward.transform, "LabelRank"));
        Assert.Equal("21", Text(reward.m_ParentStamina, "LabelPrevValue"));     // Ranks: stamina 21 at rank 1, 22 at 2
        Assert.Equal("22", Text(reward.m_ParentStamina, "LabelNextValue"));
        Call(clear, "AlphaClearPopupBtnClick");
        Assert.True(clear.IsValidInfoPopup());
    }

    [Fact]
    public void AWinWhoseReplyBringsOutAnAllStarEnemyOpensTheMakingOfItsRoomWhoseMatchIsPlayedFromTheRoom()
    {
        MatchEndAnswers.Of(m_Server).AllStars[10101] = new KeyValuePair<int, int>(4101, 3);   // the all-star match, raid level 3
        Me.Teams[0].iCardHandle[0] = Me.AddCard(10101, 5).iHandle;      // the player's card (its list, the room's ace)
        EndMatch(10101, 2, 0);
        Assert.Equal(4101, Singleton<FlagManager>.Instance.PowerfulEnemyMatchID);
        BattleClearPopup clear = CloseResult();
        ClickThrough(clear);                             // home: the enemy's warning (SWFPanelManager.PlayMCAllStarWarning
        Engine.Run(10);                                  // plays nothing in this version and never calls back)
        Call(clear, "AlphaClearPopupBtnClick");         // home again: main, which opens the room's making
        Assert.True(Until(() => MenuMain.instance != null && MenuMain.instance.AllStarRoomPanel != null
            && MenuMain.instance.AllStarRoomPanel.gameObject.activeSelf, 20), string.Join("\n", m_Errors));
        AllStarFormation formation = MenuMain.instance.AllStarRoomPanel.m_Formation;
        Assert.Equal(AllStarFormation.AllStarFormationState.CREATE, formation.CurState);
        Assert.Equal(3, formation.m_FriendContent.CardInfo.Lv);   // the match's hero at the raid level

        // A card of the list, put in the formation by its popup's auto deploy: the team preview of the
        // room's making, whose start makes the room on the server.
        Engine.Run(5);
        CardListUIContent card = formation.m_CardListUI.m_CardContentList.First(c => c.CardInfo != null && c.CardInfo.ID == 10101);
        Assert.True(UICamera.Click(card.gameObject));
        Call(formation.m_CardManagePopupUI, "OnClickMainBtn");
        MenuMain main = MenuMain.instance;
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", m_Errors));
        Call(main.teamformationView, "StartBtnClick");
        Assert.True(Until(() => PvpAnswers.Rooms(m_Server).Count == 1 && MatchManager.Instance.MyAllStarRoomInfo.IsExist), string.Join("\n", m_Errors));
        Assert.Same(Me, PvpAnswers.Rooms(m_Server).Single().Owner);
        Assert.Equal(4101, PvpAnswers.Rooms(m_Server).Single().MatchId);   // the enemy's match, as the flag named it

        // The room's match: the battle page's all-star list (as its content's menu asks the rooms,
        // GameMenuALLSTAR; no battle page button makes it in this version), whose info bar's start enters
        // the player's room: the team preview of the room's match, whose start plays it to its result.
        Call(main, "LeftArrowClick");
        NetworkManager.Instance.ReqAllStarList();
        GameListALLSTAR list = null;
        Assert.True(Until(() => (list = main.CurGameList as GameListALLSTAR) != null), string.Join("\n", m_Errors));
        MatchButtonInfoALLSTAR start = list.GameListInfoObject.GetComponent<GameListInfo>().m_Content.UnlockGroup.GetComponentInChildren<MatchButtonInfoALLSTAR>(true);
        Assert.True(Until(() => start.m_MatchBtn.gameObject.activeInHierarchy), string.Join("\n", m_Errors));
        Call(start, "OnClickMatchBtn");
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", m_Errors));
        Call(main.teamformationView, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Last() == "Battle" && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), string.Join("\n", m_Errors));
        Assert.True(Got(MSG_COMMAND.CS_ALLSTAR_MATCH_START));
        Assert.Equal(4101, Singleton<BattleInfo>.Instance.BattleMatch.match_id);
        Assert.Equal(3, Singleton<BattleInfo>.Instance.Friend.CardInfo.Lv);   // the enemy's hero at the room's raid level
        Assert.Equal(11, Singleton<BattleInfo>.Instance.RivalPlayer.m_CardList.Count);
        int sent = Completes();
        Assert.True(TapTheFirstCommandUntilTheEnd(20000), string.Join("\n", m_Errors));
        Assert.True(Until(() => Completes() > sent && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), string.Join("\n", m_Errors));
        Assert.True(TapThroughTheEndPopups(() => Engine.SceneRequests.Last() == "main" && MenuMain.instance != null), string.Join("\n", m_Errors));
    }

    [Fact]
    public void AWinWhoseReplyOpensALeagueShowsTheLeagueOpeningInTheLeagueList()
    {
        EndMatch(TutorialManager.st_nEventMatchId, 2, 0);                // the event match (its chapter's only one): the first league's first opens
        Assert.True(MatchManager.Instance.IsValidPlayMCNewLeague());
        ClickThrough(CloseResult());
        Assert.True(Until(() => MenuMain.instance != null));

        // The battle page (main's left arrow) and its normal content's button: the league list (a child
        // of the game lists named after its content).
        MenuMain main = MenuMain.instance;
        var list = main.gameList.transform.Find(eCONTENT.NORMAL.ToString()).GetComponent<GameListNORMAL>();
        Call(main, "LeftArrowClick");
        Assert.True(UICamera.Click(main.gameContents.transform.Find("ContentButton_" + (int)eCONTENT.NORMAL).gameObject));
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<LeagueOpenEffect>() != null), string.Join("\n", m_Errors));
        LeagueOpenEffect effect = UnityEngine.Object.FindObjectOfType<LeagueOpenEffect>();
        Assert.True(effect.IsShowing);
        Assert.False(list.DragPanel.mList[0].gameObject.activeSelf);     // the new league's row, shown by the effect
        Assert.True(Until(() => effect == null, 20), string.Join("\n", m_Errors));
        Assert.True(list.DragPanel.mList[0].gameObject.activeSelf);
        Assert.False(AppBackButtonManager.Instance.Waiting);             // the back key is free again
        Assert.Equal(1001, PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(MatchManager.c_SaveNewLeague)));
        Assert.False(MatchManager.Instance.IsValidPlayMCNewLeague());
    }

    [Fact]
    public void AWonMatchsRewardCardLiesInABoxOfTheClearPopupThatTurnsOnTheFirstClick()
    {
        Me.AddCard(50201);                                  // the match's drop (Matchs: its box's first card); the player has one already: not a new card
        EndMatch(10101, 2, 1);
        BattleClearPopup clear = CloseResult();
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));
        Transform box = clear.ParentClearPopup.Find("Box0");
        Assert.True(box.gameObject.activeSelf);
        Assert.False(clear.ParentClearPopup.Find("Box1").gameObject.activeSelf);
        string thumbnail = ResourceManager.Instance.GetCharThumbnailImgSprName(DBManager.Instance.GetCharacter(50201).Ch_Image_ID);
        Assert.Equal(thumbnail, box.Find("Texture/Character").GetComponent<UISprite>().spriteName);
        Assert.True(box.Find("BoxBack").gameObject.activeSelf);

        ClickThrough(clear);
        Assert.False(box.Find("BoxBack").gameObject.activeSelf);
        Assert.True(box.Find("Texture").gameObject.activeSelf);
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    [Fact]
    public void ALevelScoreInAnArenaMatchGoesToTheSideWithMoreMatchPoints()
    {
        EndMatch(10101, 1, 1, kind: eCHAPTER.ARENA);    // our side's cards are level 10, theirs level 1
        Assert.True(Got(MSG_COMMAND.CS_ARENA_MATCH_COMPLETE));
        Assert.Equal(eSTAGERESULT.WIN, BattlePlayManager.Instance.StageResult);
        Assert.True(PopupPanelManager.Instance.TransformResult.GetComponent<BattleResultPopup>().ParentPVPDrawPopup.gameObject.activeSelf);

        BattleClearPopup clear = CloseResult();
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf));
        Assert.Equal(string.Format(DBManager.Instance.GetText("ui_arena_reward_gp"), PVPArenaManager.c_nWinGP),
            Text(clear.ParentClearPopup, "GroupPVPArena/Reward/LabelGPText"));
    }
}
