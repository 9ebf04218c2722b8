using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PluginTests
{
    /// <summary>The lines logged while the action runs.</summary>
    static List<string> Logged(Action action)
    {
        // Every line is kept, whatever its log type, so a test can look for a message without
        // knowing its level.
        var lines = new List<string>();
        Action<LogType, string> keep = (type, line) => lines.Add(line);
        Debug.Logged += keep;
        // The handler comes off in finally, so a throwing action cannot leave it on the static
        // event and feed later tests' lines into this list.
        try { action(); }
        finally { Debug.Logged -= keep; }
        return lines;
    }

    /// <summary>
    /// Licensed stays null until a callback runs, and Assert.False fails on null, so the refusal
    /// has to arrive before iapAuthorizeLicense returns.
    /// </summary>
    class LicenceAnswer : ILicenseCallback
    {
        public bool? Licensed;
        public void AUTHORIZE_LICENSE_SUCCESS(object stateValue) { Licensed = true; }
        public void AUTHORIZE_LICENSE_FAILED(object stateValue) { Licensed = false; }
    }

    [Fact]
    public void LoginScreensGuestButtonSignsTheDeviceInAtTheHub()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Reset();
        Scenes.LoadFirst();                                   // the start managers (sound, back button, network)
        Scenes.Load("Login");
        LoginManager login = LoginManager.Instance;
        // One frame lets the login scene's Start run; HubLoadDone is expected to be set by then.
        Engine.Frame();
        Assert.True(login.HubLoadDone);

        login.gameObject.SendMessage("OnClickGuest");
        Assert.True(C2SHubManager.Instance.IsLoggedin && C2SHubManager.Instance.IsGuest);
    }

    [Fact]
    public void HubAuthSignsTheAccountIn()
    {
        Engine.Reset();
        C2SHubManager hub = C2SHubManager.Instance;
        bool signedIn = false, failed = false;
        hub.HubAuth(() => signedIn = true, () => failed = true);

        Assert.True(signedIn && hub.IsLoggedin);
        Assert.False(failed || hub.IsGuest);
        Assert.NotEmpty(hub.SessionKey);
    }

    [Fact]
    public void AFailedHubAnswerKeepsItsCodeAndRunsNoSuccessAction()
    {
        Engine.Reset();
        C2SHubManager hub = C2SHubManager.Instance;
        bool bound = false;
        hub.GuestBind(() => bound = true);    // no uid acquired to bind to

        Assert.False(bound);
        Assert.Equal(C2SHub2Plugin.C2SHub.ERROR_NO_CANDIDATE, hub.HubErrorCode);
    }

    [Fact]
    public void PushSwitchedOffIsWhatTheOptionsReadBack()
    {
        Engine.Reset();
        DRATADEXPushManager push = DRATADEXPushManager.Instance;
        Engine.Frame();

        push.OnOff(false);
        // The options are read back through Initialize after each switch, so PushOn shows the
        // stored setting rather than a cached one.
        OptionManager.Instance.Initialize();
        Assert.False(OptionManager.Instance.PushOn);
        push.OnOff(true);
        OptionManager.Instance.Initialize();
        Assert.True(OptionManager.Instance.PushOn);
    }

    [Fact]
    public void MainMenusPlayGamesButtonsShowTheBoardsOnceSignedIn()
    {
        Engine.Reset();
        GooglePlayManager games = GooglePlayManager.Instance;
        games.setGooglePlayServiceConnect();
        Scenes.Load("main");
        Component menu = MenuMain.instance;

        List<string> lines = Logged(() =>
        {
            menu.gameObject.SendMessage("OnClickLeaderBoardBtn");
            menu.gameObject.SendMessage("OnClickAchievementBtn");
        });
        Assert.Contains("Play Games: board " + GooglePlayManager.BOARD_TYPE_LEADERBOARD + " shown", lines);
        Assert.Contains("Play Games: board " + GooglePlayManager.BOARD_TYPE_ACHIEVEMENT + " shown", lines);
        games.CheckRankAchievement(1000, false);
        // A rank of 1000 is expected to reach Play Games unchanged under the achievement_rank key.
        Assert.Equal(1000, UnityPlayer.currentActivity.PlayGamesScores["achievement_rank"]);
    }

    [Fact]
    public void LicenceCheckIsRefused()
    {
        Engine.Reset();
        DRATADEXInAppPlugin plugin = new GameObject("InAppPlugin").AddComponent<DRATADEXInAppPlugin>();
        plugin.createPlugin();
        var answer = new LicenceAnswer();
        plugin.iapAuthorizeLicense(answer);

        Assert.False(answer.Licensed);
    }

    [Fact]
    public void BuyingCrystalsIsRefusedAndNothingIsGranted()
    {
        Engine.Reset();
        DBManager.Instance.AllLoadResourceXml(() => { });
        DRATADEXInAppPurchaseManager shop = DRATADEXInAppPurchaseManager.Instance;
        Engine.Frame();                                        // Start: the store is chosen and lists the products
        Assert.True(shop.IsInitialized);

        shop.BuyItem(shop.ItemPIDList[0]);
        // The failure is only visible in the lines logged while the transaction answer is handled.
        List<string> lines = Logged(() => shop.OnRecvTransaction(new byte[] { 1 }, 0));   // the server opened the transaction
        Assert.Contains("BUY_FAILED", lines);
        Assert.Equal(string.Empty, shop.SelectedReceipt);      // no receipt, so nothing goes to the server to be granted
        Assert.False(NetworkManager.Instance.IsTurnOnWaitUI(eWaitID.PURCHASE));
    }

    [Fact]
    public void MainMenusNoticeAndEventButtonsOpenWindowsThatClose()
    {
        Engine.Reset();
        C2SHubManager.Instance.GuestLogin(null);
        C2SMercuryManager.Instance.Init();
        Scenes.Load("main");
        Component menu = MenuMain.instance;

        List<string> lines = Logged(() =>
        {
            menu.gameObject.SendMessage("OnClickShowNotice");
            menu.gameObject.SendMessage("OnClickShowEvent");
        });
        // Each of the two buttons has to log exactly one window line.
        Assert.Equal(2, lines.FindAll(line => line.StartsWith("Mercury: window")).Count);
    }

    [Fact]
    public void TheAppOpenIsReportedToBothAnalytics()
    {
        Engine.Reset();
        Scenes.Reset();
        List<string> lines = Logged(() =>
        {
            Scenes.LoadFirst();
            // Loading has to happen inside Logged, or the analytics lines written while the start
            // scene runs would be missed.
            Engine.Run(600, () => Engine.SceneRequests.Contains("UpdatePatch"));
            Engine.Frame();
        });

        Assert.Contains("AdX: open", lines);
        Assert.Contains("Partytrack: start", lines);
    }
}
