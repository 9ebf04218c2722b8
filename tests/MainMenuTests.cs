using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The program up to the main scene, for the main menu's and the tutorial's tests: the server stand-in,
// the start's managers, a login, the main scene as the host loads it.
public abstract class MainSceneFixture : IDisposable
{
    protected readonly GameServer m_Server = new GameServer { Verbose = false };
    protected readonly List<string> m_Errors = new List<string>();

    protected MainSceneFixture()
    {
        Engine.Reset();
        Scenes.Reset();
        // Scene loads the program requests are carried out by Scenes.Load, so the main and login
        // scenes really come up.
        Engine.SceneLoader = Scenes.Load;                               // the host loads what the program asks for
        // Otherwise saved options and flags such as FirstLogin would carry over from the previous
        // test.
        PlayerPrefs.DeleteAll();
        // A new run of the program: no tutorial yet (its state is static).
        TutorialManager.CreateInstance = TutorialManager.EndTutorial = false;
        TutorialManager.TutorialStateMachine = null;
        // Errors and exceptions the game logs are gathered for checks such as "nothing from
        // MenuMain".
        Debug.Logged = (t, s) => { if (t == LogType.Exception || t == LogType.Error) m_Errors.Add(s); };
        Listen(m_Server);
        GuestOfTheLocalServer(1.001f);
        // The tables load at once (the callback is empty), and the menus read their texts from
        // them.
        DBManager.Instance.AllLoadResourceXml(() => { });
        // This must come before the NotNull checks below, because this start creates the managers.
        Scenes.Create(typeof(InitManager));                          // the program's start (sound, back key)
        // The managers stand from the start of the program (Start has run before any login).
        Assert.NotNull(NetworkManager.Instance);
        Assert.NotNull(ChatNetworkManager.Instance);
        Assert.NotNull(SingletonBehaviour<DRATADEXPushManager>.Instance);
        // One frame lets the new objects run Start before the login.
        Engine.Frame();
        OptionManager.Instance.Initialize();                            // the saved options, as the login scene reads them
        // This is set after Initialize, since Initialize reads the saved options back and would
        // replace it. custom_1 is the local server.
        OptionManager.Instance.Server = eServer.custom_1;
        NewRun();
    }

    public void Dispose()
    {
        NewRun();
        Debug.Logged = null;
        m_Server.Stop();
        Engine.Reset();
        TutorialManager.CreateInstance = TutorialManager.EndTutorial = false;   // no tutorial left for the next tests
        TutorialManager.TutorialStateMachine = null;
        // Initialize leaves both managers with no socket, so the next test's login starts fresh.
        NetworkManager.Instance.Initialize();
        ChatNetworkManager.Instance.Initialize();
    }

    /// <summary>Calls a handler as its button's message does.</summary>
    protected static object Call(object target, string method, object arg = null)
    {
        // found is asserted with the method name, so a renamed handler fails here instead of
        // silently doing nothing.
        object r = Engine.Call(target, method, arg, out bool found);
        Assert.True(found, method);
        return r;
    }

    /// <summary>
    /// Changes made to this record before a login reach the client through that login.
    /// </summary>
    protected PlayerRecord Me { get { return m_Server.GetPlayer(C2SHubManager.Instance.GuestUID); } }
    /// <summary>
    /// Received is locked because the server side adds to it while the test reads.
    /// </summary>
    protected bool Got(MSG_COMMAND cmd) { lock (m_Server.Received) return m_Server.Received.Contains(cmd); }

    protected void LogIn()
    {
        NetworkManager.Instance.InitByName(string.Empty);
        // The sponsor list is the client's request after the login's last reply.
        Assert.True(Until(() => Got(MSG_COMMAND.CS_SPONSOR_LIST)));
    }

    /// <summary>Logs in, then the host loads the main scene as the login's end asks for it.</summary>
    protected MenuMain EnterMain()
    {
        LogIn();
        // The test loads main itself, as the host does when the login asks for it.
        Scenes.Load("main");
        MenuMain main = MenuMain.instance;
        // Started: the notices asked for (a finished tutorial) and every request answered.
        Engine.Frame();
        // A player short of the last tutorial step is not waited on for CS_DISPLAY. Either way,
        // every awaited reply must be in.
        Assert.True(Until(() => (Me.Tutorial != TutorialManager.c_nCompleteStep || Got(MSG_COMMAND.CS_DISPLAY))
            && NetworkManager.Instance.GetWaitResponseMsgListCount() == 0));
        return main;
    }
}

// The main menu after a login against the server stand-in: the main scene's start, the rolling notices,
// a sub-scene opened from its button and closed, the options box, the back key; then the rules they
// rest on.
public class MainMenuTests : MainSceneFixture
{
    static void PressBack()
    {
        Input.KeysDown.Add(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void ReturningPlayerEntersTheMainSceneAfterLogin()
    {
        // This is set before the login, so the client sees a finished tutorial and no tutorial
        // instance is made.
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        // This is done before entering main, whose start then sends CS_SPEED_CHECK.
        OptionManager.Instance.CreateCDNSpeedCheck(new[] { 0f, 0.5f, 1.25f });       // measured by the patch scene
        MenuMain main = EnterMain();

        Assert.Equal(eMAINPAGE.MAIN, main.CurPage);
        Assert.True(Got(MSG_COMMAND.CS_SPEED_CHECK));
        Assert.False(TutorialManager.CreateInstance);
        Assert.True(main.centerMenus.activeSelf);
        Assert.True(Until(() => m_Server.Sessions.Any(s => s.IsChat)));            // chat started
        // A logged error naming MenuMain would mean part of its start threw.
        Assert.DoesNotContain(m_Errors, e => e.Contains("MenuMain."));
    }

    [Fact]
    public void DailyCalendarOpensAsMainOpensOnTheDayReached()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();                                            // the first login: day 1
        DailyEventItem[] days = main.m_DailyEventPopup.m_ParentList.GetComponentsInChildren<DailyEventItem>(true);

        Assert.True(main.m_DailyEventPopup.gameObject.activeSelf);
        Assert.Equal(1, PlayerAssetManager.Instance.AssetInfo.DailyLogin);
        // On day 1 the first entry is framed as today and the second is not yet checked.
        Assert.True(days[0].SprTodayFrame.gameObject.activeSelf);
        Assert.False(days[1].ParentCheck.gameObject.activeSelf);
        Assert.DoesNotContain(m_Errors, e => e.Contains("DailyEvent"));
    }

    [Fact]
    public void NoticeBubbleRollsTheServersNotices()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        // In C# source "\\." is a backslash and a dot. The text "Cup final tonight\.New season"
        // holds two notices split at that pair.
        Me.Notice = "Cup final tonight\\.New season";
        MenuMain main = EnterMain();
        UILabel label = main.NoticeBubble.m_Label;

        Assert.True(Until(() => label.text == "Cup final tonight"));
        Assert.True(Until(() => label.text == "New season", 20));
        // After the last notice, the bubble starts again at the first.
        Assert.True(Until(() => label.text == "Cup final tonight", 20));
    }

    [Fact]
    public void MailButtonOpensTheMailSubSceneAndItsCloseUnloadsIt()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();

        Engine.Call(main, "MailBtnClick", null, out bool found);
        Assert.True(found);
        // The sub-scene finishes loading over frames, not within the click.
        Assert.True(Until(() => SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MAIL) != null, 2));
        SubScene mail = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MAIL);
        // Loaded sub-scenes are parented under the main scene's root.
        Assert.Same(main.MainSceneRootTrans, mail.transform.parent);
        Assert.NotNull(main.MailPanel);

        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MAIL);
        // Unity destroys objects at the end of a frame, so the checks below need this frame.
        Engine.Frame();
        Assert.Null(main.MailPanel);
        Assert.Null(GameObject.Find("SubScene_Mail"));
        Assert.Null(SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MAIL));
    }

    [Fact]
    public void EverySubSceneLoadsRegistersUnderTheMainRootAndUnloads()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();
        CashPriceManager.Instance.VipStoreResetTime = DateTime.Now.AddDays(1);   // the VIP store is open (else it closes itself)
        // Every value but NONE is loaded, so a new eSUBSCENE member is covered here and must load
        // under the main root.
        foreach (eSUBSCENE sub in Enum.GetValues(typeof(eSUBSCENE)).Cast<eSUBSCENE>().Where(s => s != eSUBSCENE.NONE))
        {
            SubScene loaded = null;
            SubSceneManager.Instance.LoadSubScene(sub, main.MainSceneRootTrans, s => loaded = s);
            Assert.True(Until(() => loaded != null, 2), sub.ToString());
            Assert.Equal(sub, loaded.eSubScne);
            Assert.Same(main.MainSceneRootTrans, loaded.transform.parent);
            // The loading spinner must be off once the callback has run.
            Assert.False(SubSceneManager.Instance.IsLoadingSpinObjOn, sub.ToString());

            SubSceneManager.Instance.UnloadSubScene(sub);
            // Unloading unregisters at once, so no frame is needed for this check.
            Assert.Null(SubSceneManager.Instance.GetLoadedSubScene(sub));
        }
    }

    /// <summary>The options box from the main menu's option button (tutorial done).</summary>
    OptionInfoPopup Options()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Engine.Call(EnterMain(), "OptionBtnClick", null, out bool found);
        return MenuMain.instance.OptionPopup;
    }

    [Fact]
    public void OptionSwitchedOffIsSavedAndReadOnTheNextStart()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();
        Engine.Call(main, "OptionBtnClick", null, out bool found);
        Assert.True(main.OptionPopup.gameObject.activeInHierarchy);

        // Item 0 is BGM and item 4 is vibration.
        Engine.Call(main.OptionPopup.ItemList[0], "OffClickItem", null, out found);       // BGM off
        Engine.Call(main.OptionPopup.ItemList[4], "OffClickItem", null, out found);       // vibration off
        Assert.False(OptionManager.Instance.SndBGMOn);

        // These are set back to true in memory only. Initialize must read the saved false values
        // back.
        OptionManager.Instance.SndBGMOn = OptionManager.Instance.Vibration = true;       // a new start reads them back
        OptionManager.Instance.Initialize();
        Assert.False(OptionManager.Instance.SndBGMOn);
        Assert.False(OptionManager.Instance.Vibration);
        // An option left alone keeps its default on.
        Assert.True(OptionManager.Instance.SndEffOn);
    }

    [Fact]
    public void OptionsPopupNamesEachLanguageAndServerAndChecksTheCurrentLanguage()
    {
        OptionInfoPopup options = Options();

        // The language items are 0 ko, 1 en and 2 fr, the order the lookups below rely on.
        Assert.Equal(DBManager.Instance.GetText("option_lang_en"), options.LangItemList[1].GetComponentInChildren<UILabel>().text);
        Assert.False(options.LangItemList[6].activeSelf);                                  // xu: no entry
        Assert.Equal(DBManager.Instance.GetText("option_server_live_global"), options.ServerList[1].GetComponentInChildren<UILabel>().text);
        Assert.False(options.ServerList[2].activeSelf);                                     // two servers for a player
        int current = Array.IndexOf(new[] { eLanguage.ko, eLanguage.en, eLanguage.fr }, OptionManager.Instance.KnownLanguage);
        Assert.True(options.LangItemList[current].GetComponentInChildren<UICheckbox>().isChecked);
        Assert.Contains(options, AppBackButtonManager.Instance.AliveList);                 // shown under its m_Parent
    }

    [Fact]
    public void LanguageChangeGoesBackToTheLoginScene()
    {
        OptionInfoPopup options = Options();
        eLanguage before = OptionManager.Instance.Language;
        int other = before == eLanguage.en ? 0 : 1;                                  // ko or en
        // Every box is cleared first, so the chosen one is the only checked item OnActivateLang
        // finds.
        foreach (GameObject item in options.LangItemList) item.GetComponentInChildren<UICheckbox>(true).isChecked = false;
        options.LangItemList[other].GetComponentInChildren<UICheckbox>().isChecked = true;
        Engine.Call(options, "OnActivateLang", null, out bool found);
        Engine.Call(options, "OnClickCloseBtn", null, out found);

        MsgBoxYNBehaviour notice = MsgBoxManager.Instance.MsgBoxNotice;
        Assert.True(notice.gameObject.activeSelf);
        // The new language is saved under OptionLang before the notice is answered.
        Assert.NotEqual(before, (eLanguage)PlayerPrefs.GetInt("OptionLang", -1));
        // This is set to MAIN beforehand, so LOGIN below can only come from the Yes button.
        SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene = eSCENE.MAIN;
        Engine.Call(notice, "OnClickYesBtn", null, out found);
        Assert.True(Until(() => Engine.SceneRequests.Contains("loading"), 2));     // through the loading scene
        Assert.Equal(eSCENE.LOGIN, SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene);
    }

    [Fact]
    public void BackKeyClosesTheTopPopupFirst()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();
        // The FP box is hidden, so the notice opened below is the top popup for the back key.
        MsgBoxManager.Instance.MsgBoxFP.gameObject.SetActive(false);
        Engine.Call(main, "OptionBtnClick", null, out bool found);
        MsgBoxYNBehaviour box = MsgBoxManager.Instance.MsgBoxNotice;
        box.Open(null, "title", "desc");

        PressBack();
        // The first back key closes only the notice, and the options stay open.
        Assert.False(box.gameObject.activeSelf);
        Assert.True(main.OptionPopup.gameObject.activeInHierarchy);
        PressBack();
        // The options' closing is waited for rather than checked at once.
        Assert.True(Until(() => !main.OptionPopup.gameObject.activeInHierarchy, 3));
    }

    [Fact]
    public void MaintenanceNoticeShowsUnderTheMainAnchor()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        MenuMain main = EnterMain();
        // 1800 shows as 30, because the schedule text takes the value divided by 60.
        Answers.Maintenance(m_Server, 1800);

        Assert.True(Until(() => GameObject.Find("MaintenanceItem(Clone)") != null));
        CMaintenanceItem item = GameObject.Find("MaintenanceItem(Clone)").GetComponent<CMaintenanceItem>();
        Assert.Equal(string.Format(DBManager.Instance.GetText("ui_server_check_schedule"), 30), item.LabelText.text);
        Engine.Frame();
        Assert.NotNull(main.AnchorTrans);                                       // the old-notice check found none to destroy
    }

    [Fact]
    public void TopBarShowsTheServersStaminaAndTheClientAddsOneAfterTheRefillTime()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        // The server's values are 4 of 20, with one more every 2 seconds.
        Me.Stamina = 4; Me.MaxStamina = 20; Me.RefillSeconds = 2;
        MenuMain main = EnterMain();
        UILabel stamina = main.MainTopUserInfo.GetComponent<TopUserInfo>().LabelST;

        // The label counts up to the value, so it is awaited.
        Assert.True(Until(() => stamina.text == "4/20", 2));                      // counted up to the server's value
        Assert.Equal(4, PlayerAssetManager.Instance.ST);
        // 90 frames is 3 s at the 30 frames a second the network tests count with, which is past
        // the 2 s refill.
        Assert.True(Engine.Run(90, () => PlayerAssetManager.Instance.ST == 5));   // the refill time on the engine's clock
        Assert.Equal("5/20", stamina.text);                                       // the top bar follows it
    }

    [Fact]
    public void SameAccountElsewhereShowsTheDuplicateLoginPopupWhoseOkGoesBackToLogin()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        EnterMain();
        // The server treats a second connection under the same account id as the same account
        // elsewhere.
        using (var other = new System.Net.Sockets.TcpClient(NetworkManager.Instance.GetHost(), GameServer.DefaultPort))
        {
            CS_XignCodeLogin login = new CS_XignCodeLogin();
            byte[] id = Util.GetBytes(Me.AccountId);
            // The account id is copied into the fixed szID buffer, so it must not be longer than
            // that buffer.
            Buffer.BlockCopy(id, 0, login.szID, 0, id.Length);
            byte[] wire = CNetConverter.ObjectToByteArray(login);
            // A fresh Cipher is used, since a new socket's stream starts from its beginning.
            new Cipher().EncryptSelf(ref wire);
            other.GetStream().Write(wire, 0, wire.Length);
            // This is awaited inside the using, so the second socket is still open.
            Assert.True(Until(() => GameObject.Find("DupLoginPopup(Clone)") != null));
        }
        GameObject popup = GameObject.Find("DupLoginPopup(Clone)");
        Assert.Equal(DBManager.Instance.GetText("error_multi_login_1"), popup.transform.Find("Box/DescLabel").GetComponent<UILabel>().text);
        Assert.Contains(popup.GetComponent<DupLoginPopup>(), AppBackButtonManager.Instance.AliveList);

        UICamera.Click(popup.transform.Find("Box/OkButton").gameObject);
        // The OK button sets the login scene at once, but the popup is gone only after the next
        // frame.
        Assert.Equal(eSCENE.LOGIN, LoadSceneManager.Instance.eLoadScene);
        Engine.Frame();
        Assert.Null(GameObject.Find("DupLoginPopup(Clone)"));
    }

    [Fact]
    public void BoundGuestLogsInAgainFromTheTitleScreenAsTheAccount()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        Me.NickName = "Guest7";
        PlayerRecord guest = Me;
        MenuMain main = EnterMain();
        PlayerPrefs.SetInt("FirstLogin", 1);                                               // as the first login on the title screen left it
        Engine.Call(main, "OnClickGuestBind", null, out bool found);                     // no account yet under the hub uid
        Assert.True(Until(() => LoginManager.Instance != null && LoginManager.Instance.m_ScreenBtnObj.activeSelf, 20));
        // Binding maps the hub UID to the guest's own record, the same object.
        Assert.Same(guest, m_Server.Players[C2SHubManager.Instance.UID]);

        UICamera.Click(LoginManager.Instance.m_ScreenBtnObj);                             // the title screen's tap
        Assert.True(Until(() => Engine.SceneRequests.Contains("main"), 20));
        Assert.False(PlayerAssetManager.Instance.AssetInfo.IsGuest);
        Assert.Equal("Guest7", Util.GetStringTrimNull(PlayerAssetManager.Instance.AssetInfo.NickName));
        Assert.Single(m_Server.Players.Values, p => p == guest);
        Assert.Equal(1, m_Server.Players.Count);                                           // no new empty player
    }

    [Fact]
    public void PlayerPrefsKeysCarryTheServerRegionAndTheUser()
    {
        PlayerAssetManager.Instance.AssetInfo.UserHandle = 42;
        OptionManager.Instance.Server = eServer.live_global;
        string global = OptionManager.Instance.GetPlayerPrefsKey("PlayTeamIdx");
        OptionManager.Instance.Server = eServer.live_ko;
        string korea = OptionManager.Instance.GetPlayerPrefsKey("PlayTeamIdx");
        // The key differs by region and by user handle. Handle 42 appears in it, handle 43 gives
        // another key, and the name always ends it.
        Assert.NotEqual(global, korea);
        Assert.Contains("42", global);
        Assert.EndsWith("PlayTeamIdx", korea);
        PlayerAssetManager.Instance.AssetInfo.UserHandle = 43;
        Assert.NotEqual(korea, OptionManager.Instance.GetPlayerPrefsKey("PlayTeamIdx"));
    }
}
