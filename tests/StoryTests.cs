using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Story events before and after a match, and the team affection event: each from the handler the
// match flow calls, through the story's nodes (or the request and the server stand-in's reply), to
// its result; then the rules they rest on.
public class StoryTests : OnlineTests
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static StoryEventManager Story { get { return SingletonBehaviour<StoryEventManager>.Instance; } }

    /// <summary>Logs in as a player of the given hero with a placed ace, the main scene up.</summary>
    MenuMain Online(byte hero)
    {
        Me.DefaultCard = hero;
        BasicCard ace = Me.AddCard(10101, 5);
        Me.Teams[0].iCardHandle[0] = ace.iHandle;
        Me.Teams[0].iAceIndex = 0;
        LogIn();
        Assert.True(Until(() => DBManager.Instance.GetScenarioMatch(10101) != null, 3));
        return MainScene();
    }

    /// <summary>The match's formation view as the match list opens it, ready to start.</summary>
    static MainBattleTeamFormationView Formation(MenuMain main, int matchId)
    {
        GameObject go = new GameObject("TeamFormationView", typeof(TweenPosition));
        go.SetActive(false);
        MainBattleTeamFormationView view = go.AddComponent<MainBattleTeamFormationView>();
        Scenes.Wire(view, 0);
        go.SetActive(true);
        main.teamformationView = view;
        Match match = DBManager.Instance.GetGameMatch(matchId);
        InvenCard friend = new InvenCard(0, 10301, 1, 0, 0, 0, 0, 0, 0, 0, new byte[] { 1, 0, 0, 0 });
        // What SetView keeps of the match the list opened (its layout work is the screen's).
        Set(view, "m_eGameType", eCONTENT.NORMAL);
        Set(view, "m_Match", match);
        Set(view, "m_Chapter", DBManager.Instance.GetGameChapter(1001));
        Set(view, "m_Friend", new FriendInfo(friend, FriendInfo.FriendState.VIRTUAL_NORMAL));
        Set(view, "m_nTeamIndex", 1);
        Set(view, "m_TeamFormation", Singleton<TeamFormationManager>.Instance.GetFormation(1));
        Call(view, "SetRivalPlayerCards", false);      // SetView's cards of both sides
        Call(view, "SetUserPlayerCardObject");
        view.IsOpen = true;
        return view;
    }

    /// <summary>A button of the story's menu (its UIButtonMessage sends the handler's name).</summary>
    static void Tap(string button)
    {
        StoryEventMenu menu = Story.m_ParentCurObject.GetComponentInChildren<StoryEventMenu>();
        Engine.Call(menu, button, null, out bool found);
        Assert.True(found);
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
        MenuMain main = Online(1);
        MainBattleTeamFormationView view = Formation(main, 10101);
        Call(view, "StartBtnClick");
        Assert.Equal(1, Story.m_Step);
        Assert.Equal("match_na_1001", Story.m_SubTitle);
        Engine.Run(5);
        Assert.False(Got(MSG_COMMAND.CS_MATCH_START));
        Story.NextClick();                                // a tap during the title is ignored
        Assert.Equal(0, Story.CaptionIndex);

        Assert.Equal(2, ReadToTheEnd());
        Settle(MSG_COMMAND.CS_MATCH_START);
        Assert.Empty(Story.m_ParentCurObject.GetComponentsInChildren<SP_Common>());   // the story's objects went
        Assert.DoesNotContain(Errors, e => e.Contains("Story") || e.Contains(" SP_") || e.Contains(" SE_"));
    }

    /// <summary>The clear popup of a won match, as the Battle scene has it after the result.</summary>
    static BattleClearPopup Cleared(int matchId)
    {
        Match match = DBManager.Instance.GetGameMatch(matchId);
        BattleInfo info = Singleton<BattleInfo>.Instance;
        info.UserPlayer = new Player();
        var team = new System.Collections.ArrayList();
        foreach (int id in new[] { 10301, 10101, 10302, 10401, 10402, 10403, 10501, 10502, 10503, 10501, 10601 })
            team.Add(new Card { data = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), id, 1, 0, 0, 0, 0, 0, 0, 0, new byte[] { 1, 0, 0, 0 }), IsGK = id == 10601 });
        info.SetPlayerCards(team, FormationType.f433);
        info.SelectedTeamIdx = 0;         // no team's cards on the popup (its card panel is the result flow's part)
        Singleton<BattleInfo>.Instance.SetMatchData(eCONTENT.NORMAL, eCHAPTER.NORMAL, DBManager.Instance.GetGameChapter(1001), match, eWEATHER.NONE, match.match_background);
        Scenes.Create(typeof(BattlePlayManager));
        Scenes.Create(typeof(PopupPanelManager)).GetComponent<PopupPanelManager>().ShowClearPopup(true);
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        Engine.Run(90);
        return clear;
    }

    [Fact]
    public void AStoryAfterAMatchPlaysAfterTheResultThenTheWayBackGoesOn()
    {
        Online(1);
        Singleton<MatchManager>.Instance.dicMatch[10201] = new BasicMatch { MatchId = 10201 };   // the match 10103 opens
        BattleClearPopup clear = Cleared(10103);
        clear.HomeBtnClick();
        Assert.Equal("match_na_1003", Story.m_SubTitle);
        Assert.NotEqual(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);

        Assert.Equal(1, ReadToTheEnd());
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    Session Game { get { return Server.Sessions.First(x => !x.IsChat && x.Player == Me); } }

    [Fact]
    public void ATeamAffectionEventIsAskedAtTheResultAndTheAnswerEarnsTheServersPoints()
    {
        Online(2);                                        // a woman's team
        StoryAnswers.Points[1] = new[] { 1, 5, -1 };
        BattleClearPopup clear = Cleared(10101);
        StoryAnswers.LoveEvent(Game, 10101, 1);           // the server's event after the match
        Assert.True(Until(() => PlayerAssetManager.Instance.TeamAffectionId == 1));
        Assert.False(clear.IsValidInfoPopup());           // the result's buttons wait for the answer
        Call(clear, "AlphaClearPopupBtnClick");
        BattleTeamAffectionPopup popup = PopupPanelManager.Instance.TeamAffectionPopup;
        Assert.True(popup.gameObject.activeSelf);
        Engine.Run(40);                                   // the answers come in after a second
        Call(popup.arBtns[1], "ButtonClick");
        Settle(MSG_COMMAND.CS_LOVE_RESULT);
        Assert.True(Until(() => popup.LabelSuccess.text == "+5", 5));
        Assert.Equal(5, PlayerAssetManager.Instance.GetBasicTeamAffection(10101).love);
        Assert.Equal(5, StoryAnswers.Of(Me).Love[10101]);
        // The talk window shows the woman hero's face of the answer's image (TaEvents: A2 image 2).
        CBattleTeamAffectionTalkWindow talk = popup.GetComponentInChildren<CBattleTeamAffectionTalkWindow>();
        Assert.True(talk.SprWomanIllust.gameObject.activeSelf);
        Assert.False(talk.SprManIllust.gameObject.activeSelf);
        Assert.Equal("mc3_illust_face2", talk.SprWomanIllust.spriteName);
    }

    [Fact]
    public void TheLogListsTheCaptionsReadAndSkipStartsTheMatchAndTheStoryIsShownOnce()
    {
        MenuMain main = Online(1);
        MainBattleTeamFormationView view = Formation(main, 10101);
        Call(view, "StartBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        Tap("NextBtnClick");                              // the first scene's caption read: the second scene
        Tap("LogBtnClick");
        CaptionListPopup log = Story.m_CaptionListPopupObject.GetComponent<CaptionListPopup>();
        Engine.Run(2);
        Assert.Equal(new[] { "Kickoff at dawn.", "Nothing gets past me." },
            log.ParentChilds.GetComponentsInChildren<CaptionListItem>().Select(i => i.LabelCaption.text));

        Tap("SkipBtnClick");
        Settle(MSG_COMMAND.CS_MATCH_START);
        Assert.Equal(0, Story.m_Step);
        view.IsOpen = true;                               // the next start of the match: no story
        Set(view, "m_StartBtnClick", false);
        Call(view, "StartBtnClick");
        Settle(MSG_COMMAND.CS_MATCH_START, 1);
        Assert.Equal(0, Story.m_Step);
    }

    [Fact]
    public void TheMatchInfosStoryReplaysASeenStoryInTheHerosVariant()
    {
        Online(2);                                        // a woman's team: MainStoryN's 10102
        Story.SaveKeyValue(10102);
        MainMatchInfo info = (MainMatchInfo)Scenes.Create(typeof(MainMatchInfo));
        Set(info, "m_nMatchId", 10102);
        Call(info, "StoryButtonClick");
        Assert.True(info.PopupStoryEvent.gameObject.activeSelf);
        Call(info, "StoryEventOkBtnClick");
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        Assert.Equal(10201, Story.m_ParentCurObject.GetComponentInChildren<SP_SceneCard>(true).m_SceneCardData.ID);
    }

    [Fact]
    public void AStoryAfterAMatchWaitsForTheNextMatchToBeOpen()
    {
        Online(1);
        Cleared(10103).HomeBtnClick();                    // 10201 not open
        Assert.Equal(0, Story.m_Step);
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }

    [Fact]
    public void AnAnswerTheServerRefusesClosesThePopupWithANoticeAndTheResultGoesOn()
    {
        Online(1);
        BattleClearPopup clear = Cleared(10101);
        StoryAnswers.LoveEvent(Game, 10101, 1);
        Assert.True(Until(() => PlayerAssetManager.Instance.TeamAffectionId == 1));
        StoryAnswers.Of(Me).Event = 0;                    // the event is over on the server
        Call(clear, "AlphaClearPopupBtnClick");
        BattleTeamAffectionPopup popup = PopupPanelManager.Instance.TeamAffectionPopup;
        Engine.Run(40);
        Call(popup.arBtns[0], "ButtonClick");
        Settle(MSG_COMMAND.CS_LOVE_RESULT);
        Assert.True(Until(() => !popup.gameObject.activeSelf, 3));
        Assert.Equal("ui_battleresult_love_error", Field<string>(PopupPanelManager.Instance.MsgBoxNotice, "m_DescID"));
        Assert.Null(PlayerAssetManager.Instance.GetBasicTeamAffection(10101));
        Call(clear, "AlphaClearPopupBtnClick");           // the result's next click goes on to the rewards
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void ATapOnTheCaptionFirstEndsItsTypingAndShowsItsCardThenMovesOn()
    {
        MenuMain main = Online(1);
        Call(Formation(main, 10101), "StartBtnClick");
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
