using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Story events before and after a match, their replay, and the team affection event, each from the
// main menu's battle page as a player taps (a chapter, a match row, its match info, Go, a helper of the
// friend list, the team preview's start; the match ended as its time-over ends it, as MatchEndTests
// do), through the story's nodes (or the server stand-in's event and the popup's answer) to its
// result (the affection's back to main); then the rules they rest on.
public class StoryTests : MainSceneFixture
{
    static StoryEventManager Story { get { return SingletonBehaviour<StoryEventManager>.Instance; } }

    string Errors { get { return string.Join("\n", m_Errors); } }

    /// <summary>A returning player of the given hero whose team 1 has an ace (and the given cards after
    /// it), the league's matches up to the given one won and that one under way; another player of the
    /// server to play with. The main scene up.</summary>
    MenuMain Online(byte hero, int underWay, params int[] team)
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.DefaultCard = hero;
        Me.Teams[0].iCardHandle[0] = Me.AddCard(10101, 5).iHandle;
        Me.Teams[0].iAceIndex = 0;
        for (int i = 0; i < team.Length; i++) Me.Teams[0].iCardHandle[1 + i] = Me.AddCard(team[i], 5).iHandle;
        for (int id = 10101; id <= underWay; id++) Me.Matches.Add(new BasicMatch { MatchId = id, MatchStatus = (byte)(id < underWay ? eRESULT.WIN : 0) });
        PlayerRecord kim = m_Server.GetPlayer("id-Kim");
        kim.NickName = "Kim";
        kim.AddCard(10401, 3);
        MenuMain main = EnterMain();
        MatchManager.Instance.SetSaveShowNewLeagueMC(1001);         // its league's opening was shown before
        return main;
    }

    /// <summary>The match info of the league's match in the row: main's left arrow, the normal content's
    /// button, chapter 1001's row, the match's row.</summary>
    MainMatchInfo MatchInfo(MenuMain main, int row)
    {
        Call(main, "LeftArrowClick");
        GameListNORMAL list = main.gameList.transform.Find(eCONTENT.NORMAL.ToString()).GetComponent<GameListNORMAL>();
        UICamera.Click(main.gameContents.transform.Find("ContentButton_" + (int)eCONTENT.NORMAL).gameObject);
        Assert.True(Until(() => list.DragPanel.mList.Count == 1), Errors);
        Call(list.DragPanel.mList[0], "ItemClick");
        Assert.True(Until(() => list.m_ParentGroupMatch.gameObject.activeSelf));
        Call(list.m_ParentGroupMatch.Find("ListPanel/Grid/MatchListItem" + row).GetComponent<MenuMatchListItem>(), "ItemClick");
        var loaded = new Func<SubScene_MatchInfo>(() => (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO));
        Assert.True(Until(() => loaded() != null && loaded().m_MainMatchInfo.LabelName.text == DBManager.Instance.GetText("match_na_100" + (row + 1))), Errors);
        return loaded().m_MainMatchInfo;
    }

    /// <summary>The match info's Go, then the helper's row of the friend list: the team preview.</summary>
    MainBattleTeamFormationView TeamPreview(MenuMain main, int row)
    {
        Call(MatchInfo(main, row), "BattleGoButtonClick");
        Assert.True(Until(() => main.FriendListPanel != null && main.FriendListPanel.m_FriendListItems[0].FriendInfo != null), Errors);
        Assert.True(UICamera.Click(main.FriendListPanel.m_FriendListItems[0].gameObject));
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), Errors);
        return main.teamformationView;
    }

    /// <summary>The team preview's start, the Battle scene's match won 2-0 at its time-over, the result
    /// popup closed: the clear popup, its numbers up.</summary>
    BattleClearPopup Won(MainBattleTeamFormationView view)
    {
        Call(view, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("Battle") && BattleSceneManager.Instance != null
            && BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_INTRO), Errors);
        BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER).Score = 2;
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_TIMEOVER);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_COMPLETE) && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0), Errors);
        BattleResultPopup result = PopupPanelManager.Instance.TransformResult.GetComponent<BattleResultPopup>();
        Assert.True(Until(() => result.gameObject.activeSelf));
        Engine.Run(10);
        Call(result, "CloseBtnClick");
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        Assert.True(Until(() => clear.ParentClearPopup.gameObject.activeSelf), Errors);
        return clear;
    }

    /// <summary>The clear popup's back button (the way home): the helper's friend request box first,
    /// which the player closes (BattleClearPopup.CheckFriend), then the back button again.</summary>
    static void Home(BattleClearPopup clear)
    {
        Call(clear, "BackBtnClick");
        MsgBoxYN_ReqFriendBehaviour box = PopupPanelManager.Instance.MsgBoxReqFriend;
        Assert.True(box.gameObject.activeSelf);
        Call(box, "OnClickCloseBtn");
        Call(clear, "BackBtnClick");
    }

    /// <summary>A button of the story's menu (its UIButtonMessage sends the handler's name).</summary>
    static void Tap(string button)
    {
        Call(Story.m_ParentCurObject.GetComponentInChildren<StoryEventMenu>(), button);
    }

    /// <summary>Taps the story's next button until the story ends, as a player reads it.</summary>
    static int ReadToTheEnd()
    {
        int taps = 0;
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        while (Story.m_Step != 0 && taps < 20)
        {
            Tap("NextBtnClick");
            taps++;
            Until(() => Story.IsEndSceneCardMoveEffect(), 3);
        }
        return taps;
    }

    [Fact]
    public void AStoryBeforeAMatchPlaysItsScenesThenTheMatchStarts()
    {
        MainBattleTeamFormationView view = TeamPreview(Online(1, 10101), 0);
        Call(view, "StartBtnClick");
        Assert.Equal(1, Story.m_Step);
        Assert.Equal("match_na_1001", Story.m_SubTitle);
        Engine.Run(5);
        Assert.False(Got(MSG_COMMAND.CS_MATCH_START));
        Story.NextClick();                                // a tap during the title is ignored
        Assert.Equal(0, Story.CaptionIndex);

        Assert.Equal(2, ReadToTheEnd());
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START)), Errors);
        Engine.Frame();
        Assert.Empty(Story.m_ParentCurObject.GetComponentsInChildren<SP_Common>());   // the story's objects went
        Assert.DoesNotContain(m_Errors, e => e.Contains("Story") || e.Contains(" SP_") || e.Contains(" SE_"));
    }

    [Fact]
    public void ALaterSceneWithoutCaptionsPlaysAndTheMatchStarts()
    {
        MainBattleTeamFormationView view = TeamPreview(Online(1, 10101), 0);
        DBManager.Instance.GetScenarioMatch(10101).Scene[1].Caption = null;   // the second scene says nothing
        Call(view, "StartBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));

        Tap("NextBtnClick");                              // to the second scene: its cards come in
        Assert.Equal(2, Story.m_Step);
        Assert.Contains(Story.m_ParentCurObject.GetComponentsInChildren<SP_SceneCard>(true), c => c.m_SceneCardData.ID == 10601);
        Assert.Equal(1, ReadToTheEnd());
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START)), Errors);
    }

    [Fact]
    public void AStoryAfterAMatchPlaysAfterTheResultThenTheWayBackGoesOn()
    {
        Home(Won(TeamPreview(Online(1, 10103), 2)));
        Assert.Equal("match_na_1003", Story.m_SubTitle);
        Assert.NotEqual(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);

        Assert.Equal(1, ReadToTheEnd());
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    [Fact]
    public void ATeamAffectionEventIsAskedAtTheResultAndTheAnswerEarnsTheTablesPoints()
    {
        MenuMain main = Online(2, 10101, 10405);          // a woman's team; 10405 likes answers of type 2, then 1
        Story.SaveKeyValue(10101);                        // its story seen before
        BattleClearPopup clear = Won(TeamPreview(main, 0));
        Assert.Equal(10405, PlayerAssetManager.Instance.TeamAffectionCard);     // the server's event with the win
        Assert.Equal(1, PlayerAssetManager.Instance.TeamAffectionId);
        Assert.False(clear.IsValidInfoPopup());           // the result's buttons wait for the answer
        Call(clear, "AlphaClearPopupBtnClick");
        BattleTeamAffectionPopup popup = PopupPanelManager.Instance.TeamAffectionPopup;
        Assert.True(popup.gameObject.activeSelf);
        Assert.False(UICamera.Click(popup.arBtns[1].gameObject));
        Assert.True(Until(() => UICamera.Click(popup.arBtns[1].gameObject), 5));   // once it is in: answer B, of type 2 (TaEvents 1): Ta_TypeB_1p
        Assert.True(Until(() => Got(MSG_COMMAND.CS_LOVE_RESULT)));
        Assert.True(Until(() => popup.LabelSuccess.text == "+10", 5));
        Assert.Equal(10, PlayerAssetManager.Instance.GetBasicTeamAffection(10405).love);
        Assert.Equal(10, StoryAnswers.Of(Me).Love[10405]);
        // The talk window shows the woman hero's face of the answer's image (TaEvents: A2 image 2).
        CBattleTeamAffectionTalkWindow talk = popup.GetComponentInChildren<CBattleTeamAffectionTalkWindow>();
        Assert.True(talk.SprWomanIllust.gameObject.activeSelf);
        Assert.False(talk.SprManIllust.gameObject.activeSelf);
        Assert.Equal("mc3_illust_face2", talk.SprWomanIllust.spriteName);
        // The effect's hearts fall, the main heart ends in the result's hearts, the popup closes itself: the
        // result goes on, through its rewards and the helper's friend request, back to main.
        Assert.True(Until(() => popup == null, 10), Errors);
        Assert.Equal(0, PlayerAssetManager.Instance.TeamAffectionCard);
        MsgBoxYN_ReqFriendBehaviour box = PopupPanelManager.Instance.MsgBoxReqFriend;
        Assert.True(Until(() =>
        {
            if (box.gameObject.activeSelf) Call(box, "OnClickCloseBtn");
            else Call(clear, "AlphaClearPopupBtnClick");
            Engine.Run(5);
            return Engine.SceneRequests.Last() == "main";
        }, 20), Errors);
        Assert.True(Until(() => MenuMain.instance != null), Errors);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void TheLogListsTheCaptionsReadAndSkipStartsTheMatchAndTheStoryIsKeptAsSeen()
    {
        Call(TeamPreview(Online(1, 10101), 0), "StartBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        Tap("NextBtnClick");                              // the first scene's caption read: the second scene
        Tap("LogBtnClick");
        CaptionListPopup log = Story.m_CaptionListPopupObject.GetComponent<CaptionListPopup>();
        Engine.Run(2);
        Assert.Equal(new[] { "Kickoff at dawn.", "Nothing gets past me." },
            log.ParentChilds.GetComponentsInChildren<CaptionListItem>().Select(i => i.LabelCaption.text));

        Tap("SkipBtnClick");
        Assert.True(Until(() => Got(MSG_COMMAND.CS_MATCH_START)), Errors);
        Assert.Equal(0, Story.m_Step);
        Assert.False(Story.IsValidKeyValue(10101));       // the next start of the match: no story
    }

    [Fact]
    public void TheMatchInfosStoryReplaysASeenStoryInTheHerosVariant()
    {
        MenuMain main = Online(2, 10102);                 // a woman's team: MainStoryN's 10102
        Story.SaveKeyValue(10102);
        MainMatchInfo info = MatchInfo(main, 1);
        Assert.False(info.PopupStoryEvent.gameObject.activeSelf);
        Call(info, "StoryButtonClick");
        Assert.True(info.PopupStoryEvent.gameObject.activeSelf);
        Call(info, "StoryEventOkBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        Assert.Equal(10201, Story.m_ParentCurObject.GetComponentInChildren<SP_SceneCard>(true).m_SceneCardData.ID);
    }

    [Fact]
    public void AnAnswerTheServerRefusesClosesThePopupWithANoticeAndTheResultGoesOn()
    {
        MenuMain main = Online(1, 10101, 10405);
        Story.SaveKeyValue(10101);
        BattleClearPopup clear = Won(TeamPreview(main, 0));
        StoryAnswers.Of(Me).Event = 0;                    // the event is over on the server
        Call(clear, "AlphaClearPopupBtnClick");
        BattleTeamAffectionPopup popup = PopupPanelManager.Instance.TeamAffectionPopup;
        Assert.True(Until(() => UICamera.Click(popup.arBtns[0].gameObject), 5));
        Assert.True(Until(() => !popup.gameObject.activeSelf, 5));
        Assert.Equal(DBManager.Instance.GetText("ui_battleresult_love_error"), PopupPanelManager.Instance.MsgBoxNotice.m_DescLabel.text);
        Assert.Null(PlayerAssetManager.Instance.GetBasicTeamAffection(10405));
        Call(clear, "AlphaClearPopupBtnClick");           // the result's next click goes on to the rewards
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TheAffectionEarnedComesWithTheNextLogin()
    {
        StoryAnswers.Of(Me).Love[10405] = 12;             // answers of an earlier run
        Online(1, 10101, 10405);
        Assert.Equal(12, PlayerAssetManager.Instance.GetBasicTeamAffection(10405).love);
    }

    [Fact]
    public void ATapOnTheCaptionFirstEndsItsTypingAndShowsItsCardThenMovesOn()
    {
        Call(TeamPreview(Online(1, 10101), 0), "StartBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        SP_Caption caption = Story.GetCurComponent<SP_Caption>();
        SP_SceneCard card = Story.m_ParentCurObject.GetComponentInChildren<SP_SceneCard>(true);
        Assert.False(card.gameObject.activeSelf);         // Show 1: the card waits for its caption's typing
        Call(caption, "CaptionClick");
        Assert.Equal("Kickoff at dawn.", caption.LabelCaption.text);
        Assert.True(card.gameObject.activeSelf);
        Assert.Equal(1, Story.m_Step);
        Call(caption, "CaptionClick");
        Assert.Equal(2, Story.m_Step);
    }
}
