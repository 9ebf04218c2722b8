using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Story events before and after a match, and the team affection event: each from the handler the
// match flow calls, through the story's nodes (or the request and the server stand-in's reply), to
// its result; then the rules they rest on.
public class StoryTests : OnlineTests
{
    /// <summary>The story trees as the game keeps its downloads (an encrypted zip each), so that the
    /// hero the account names loads them (PlayerAsset.DefaultCard).</summary>
    static void PutStoryBundles()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string name in new[] { "MainStoryC", "MainStoryK", "MainStoryN" })
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (Stream entry = archive.CreateEntry(name + ".xml").Open())
                entry.Write(File.ReadAllBytes(Path.Combine(Resources.Folder, "DB", name + ".xml")));
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), Cipher.Instance.EncrpytAsset(zip.ToArray()));
        }
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static StoryEventManager Story { get { return SingletonBehaviour<StoryEventManager>.Instance; } }

    /// <summary>Logs in as a player of the given hero with a placed ace, the main scene up.</summary>
    MenuMain Online(byte hero)
    {
        PutStoryBundles();
        StoryNeeds.Load();
        Me.DefaultCard = hero;
        BasicCard ace = Me.AddCard(10101, 5);
        Me.Teams[0].iCardHandle[0] = ace.iHandle;
        Me.Teams[0].iAceIndex = 0;
        LogIn();
        Assert.True(Until(() => DBManager.Instance.GetScenarioMatch(1001) != null, 3));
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
        Set(view, "m_Chapter", DBManager.Instance.GetGameChapter(1));
        Set(view, "m_Friend", new FriendInfo(friend, FriendInfo.FriendState.VIRTUAL_NORMAL));
        Set(view, "m_nTeamIndex", 1);
        Set(view, "m_TeamFormation", Singleton<TeamFormationManager>.Instance.GetFormation(1));
        Call(view, "SetRivalPlayerCards", false);      // SetView's cards of both sides
        Call(view, "SetUserPlayerCardObject");
        view.IsOpen = true;
        return view;
    }

    /// <summary>Taps the story's next button until the story ends, as a player reads it.</summary>
    static int ReadToTheEnd()
    {
        int taps = 0;
        StoryEventMenu menu = Story.m_ParentCurObject.GetComponentInChildren<StoryEventMenu>();
        Assert.True(Until(() => Story.EndTitleEffect, 5));
        while (Story.m_Step != 0 && taps < 20)
        {
            typeof(StoryEventMenu).GetMethod("NextBtnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, null);
            taps++;
            Until(() => Story.IsEndSceneCardMoveEffect(), 3);
        }
        return taps;
    }

    [Fact]
    public void AStoryBeforeAMatchPlaysItsScenesThenTheMatchStarts()
    {
        MenuMain main = Online(1);
        MainBattleTeamFormationView view = Formation(main, 1001);
        Call(view, "StartBtnClick");
        Assert.Equal(1, Story.m_Step);
        Assert.Equal("match_na_1001", Story.m_SubTitle);
        Engine.Run(5);
        Assert.False(Got(MSG_COMMAND.CS_MATCH_START));

        Assert.Equal(2, ReadToTheEnd());
        Settle(MSG_COMMAND.CS_MATCH_START);
        Assert.Empty(Story.m_ParentCurObject.GetComponentsInChildren<SP_Common>());   // the story's objects went
        Assert.DoesNotContain(Errors, e => e.Contains("at S") && (e.Contains("Story") || e.Contains(" SP_") || e.Contains(" SE_")));
    }

    /// <summary>The clear popup of a won match, as the Battle scene has it after the result.</summary>
    static BattleClearPopup Cleared(int matchId)
    {
        Match match = DBManager.Instance.GetGameMatch(matchId);
        Singleton<BattleInfo>.Instance.SetMatchData(eCONTENT.NORMAL, eCHAPTER.NORMAL, DBManager.Instance.GetGameChapter(1), match, eWEATHER.NONE, match.match_background);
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
        Singleton<MatchManager>.Instance.dicMatch[1004] = new BasicMatch { MatchId = 1004 };   // the match 1003 opens
        BattleClearPopup clear = Cleared(1003);
        clear.HomeBtnClick();
        Assert.Equal("match_na_1003", Story.m_SubTitle);
        Assert.NotEqual(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);

        Assert.Equal(1, ReadToTheEnd());
        Assert.Equal(eSCENE.MAIN, LoadSceneManager.Instance.eLoadScene);
    }
}
