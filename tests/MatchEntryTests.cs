using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The way into a match and the match lists around it: the team preview's start through the server
// stand-in's SC_MatchStart to the Battle scene's request, the special matches, the special schedule
// from the server's date, the league ranking and its chapter reward; then the rules they rest on.
public class MatchEntryTests : MainSceneFixture
{
    static void Call(object target, string method)
    {
        Engine.Call(target, method, null, out bool found);
        Assert.True(found, method);
    }

    /// <summary>Team 1 with an ace of the table's characters, as the player set it up.</summary>
    void AceInTeamOne()
    {
        BasicCard ace = Me.AddCard(10101, 5);
        Me.Teams[0].iCardHandle[0] = ace.iHandle;
        Me.Teams[0].iAceIndex = 0;
    }

    /// <summary>The battle page's list of a content, a child of the game lists named after it (MenuMain.SetGameList).</summary>
    static T List<T>(MenuMain main, eCONTENT content) where T : GameList
    {
        var list = (T)Scenes.Create(typeof(T));
        list.name = content.ToString();
        list.transform.parent = main.gameList.transform;
        return list;
    }

    [Fact]
    public void AFriendChosenForAMatchOpensTheTeamAndItsStartLoadsTheBattleSceneOnTheServersReply()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        AceInTeamOne();
        MenuMain main = EnterMain();
        GameListNORMAL list = List<GameListNORMAL>(main, eCONTENT.NORMAL);
        var item = new GameObject("MatchItem").AddComponent<MenuMatchListItem>();
        item.m_ChapterInfo = DBManager.Instance.GetGameChapter(1);
        item.m_MatchInfo = DBManager.Instance.GetGameMatch(1001);
        list.LoadedMainMatchInfo = true;                  // the match info's Go (BattleGoButtonClick)
        list.ItemClick(item);
        var friend = new GameObject("Friend").AddComponent<MenuFriendListItem>();
        typeof(MenuFriendListItem).GetProperty("FriendInfo").SetValue(friend,
            new FriendInfo(new InvenCard(0, 10401, 3, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false), FriendInfo.FriendState.VIRTUAL_NORMAL));
        list.FriendClick(friend);
        Assert.True(Until(() => main.teamformationView != null && main.teamformationView.IsOpen), string.Join("\n", m_Errors));

        Call(main.teamformationView, "StartBtnClick");
        Assert.True(Until(() => Engine.SceneRequests.Contains("loading")), string.Join("\n", m_Errors));
        Assert.True(Got(MSG_COMMAND.CS_MATCH_START));
        Assert.Equal("Battle", LoadSceneManager.Instance.GetCurLoadSceneName());   // what the loading scene loads
        Assert.Equal(1001, MatchManager.Instance.PlayMatchId);
        Assert.Equal(1, BattleInfo.Instance.SelectedTeamIdx);
    }
}
