using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The start's scenes as the host loads them: the patch scene (against the CDN's stand-in, Setup.Cdn), the
// loading scene, the login scene, the back key and the quit box; then the rules they rest on.
public class ScenesTests
{
    /// <summary>
    /// This is the root for the app info, the patch list and the versioned table bundles. The zips
    /// and the speed check use other paths.
    /// </summary>
    const string Live = UpdatePatchManager.UpdateURL_AKAMAI + UpdatePatchManager.DeviceURL + UpdatePatchManager.ServicePath;

    /// <summary>A new run of the program up to the scene of T; deviceAndCdn sets what the device
    /// keeps and what the CDN holds before it starts.</summary>
    static T Start<T>(Action deviceAndCdn = null) where T : Component
    {
        // Shared state is reset before deviceAndCdn runs, so the setup is not wiped. The setup
        // runs before LoadFirst, so the first scene already sees it.
        Engine.Reset();
        Scenes.Reset();
        PlayerPrefs.DeleteAll();
        TutorialManager.CreateInstance = TutorialManager.EndTutorial = false;   // static: no tutorial under way
        Cdn.Clear();
        Singleton<ResourceDownLoadManager>.Instance.dicPatchFileList.Clear();   // a new process's patch list
        deviceAndCdn?.Invoke();
        Scenes.LoadFirst();
        // Waits up to 600 frames for T to appear. The two frames after that let its Start run
        // before the test reads it.
        Play(600, () => Object.FindObjectOfType<T>() != null);
        Play(2);
        // This is null if T never appeared within the wait.
        return Object.FindObjectOfType<T>();
    }

    /// <summary>Frames with a little real time between them, so downloads answer within a few frames.</summary>
    static bool Play(int frames, Func<bool> until = null)
    {
        for (int i = 0; i < frames; i++)
        {
            // The condition is checked before each frame, so a condition that already holds
            // returns true without running a frame.
            if (until != null && until()) return true;
            Engine.Frame();
            // The short sleep gives downloads on other threads real time to finish. Counting
            // frames alone would not.
            System.Threading.Thread.Sleep(3);
        }
        // With no condition, this is always true once every frame has run.
        return until == null || until();
    }

    /// <summary>A table as the CDN keeps it: the shipped Resources/DB xml in a zip, encrypted.</summary>
    static byte[] TableBundle(string file)
    {
        var zip = new MemoryStream();
        // leaveOpen keeps the stream usable after the archive is disposed. Disposing writes the
        // zip's directory, so ToArray has to come after this block.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        using (Stream entry = archive.CreateEntry(Path.GetFileName(file)).Open())
            entry.Write(File.ReadAllBytes(file));
        return Cipher.Instance.EncrpytAsset(zip.ToArray());
    }

    /// <summary>The device after earlier runs (CDN chosen, OBB and the 17 zips in, patch 0.50205) and
    /// a CDN with a newer patch 0.51001 of every table.</summary>
    static void UpdatedDeviceAndNewerTables()
    {
        // The saved patch is c_fZipFileVersion, so every table at 0.51001 counts as newer.
        UpdatedDevice(UpdatePatchManager.c_ZipFileCount, UpdatePatchManager.c_fZipFileVersion, "1.0.0");
        var list = new StringBuilder("<PatchFiles>");
        foreach (string file in Directory.GetFiles(Path.Combine(Resources.Folder, "DB"), "*.xml"))
        {
            string table = Path.GetFileNameWithoutExtension(file);
            list.Append("<PatchFile Version=\"0.51001\" Path=\"DB\" FileName=\"" + table + "\" />");
            // The bundle's URL is ver{Version}/{Path}/{FileName}.scab, with the table name
            // stripped of its .xml extension.
            Cdn.Put(Live + "/ver0.51001/DB/" + table + ".scab", TableBundle(file));
            // The local copy is deleted, so finding the file afterwards proves it was downloaded.
            File.Delete(Path.Combine(Application.persistentDataPath, table));
        }
        Cdn.Put(Live + "/UpdatePatchXml.xml", list + "</PatchFiles>");
    }

    /// <summary>The device with the CDN chosen and the OBB in; the CDN's app info names this app version.</summary>
    static void UpdatedDevice(int zips, float patch, string appVersion)
    {
        PlayerPrefs.SetInt(UpdatePatchManager.c_strConnectURLKey, (int)eCONNECTURL.AKAMAI);
        PlayerPrefs.SetInt(UpdatePatchManager.c_strSaveZipCount, zips);
        PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, patch);
        Directory.CreateDirectory(Util.GetOBBPath());
        // A one-byte file is enough to count as an OBB already on the device.
        File.WriteAllBytes(Util.GetOBBFilePath(), new byte[1]);
        // The tests pass 1.0.0 here as the current app. A higher version is meant to trigger the
        // store update notice.
        Cdn.Put(Live + "/AppInfo.xml", "<AppInfoFiles><AppInfoFile AppVersion=\"" + appVersion + "\" ObbVersion=\"0\" ServerStop=\"0\" SpecServer=\"-1\" SpecServerOnly=\"0\" MaintenanceEndTime=\"\" /></AppInfoFiles>");
    }

    [Fact]
    public void PatchFlowDownloadsTheNewerTablesLoadsTheDataAndAsksForTheServer()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(UpdatedDeviceAndNewerTables);

        Assert.True(Play(3000, () => patch.m_MsgBoxOption.gameObject.activeSelf));
        // A rate of 1 means every xml table has been loaded.
        Assert.Equal(1f, DBManager.Instance.GetRateLoadXml());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Texts")));
        // Compared to three decimal places, because the version is stored as a float.
        Assert.Equal(0.51001f, PlayerPrefs.GetFloat(UpdatePatchManager.c_strSavePatchVersion), 3);

        patch.m_MsgBoxOption.SendMessage("OnClickYesBtn");   // the server box's confirm button
        Assert.True(Play(300, () => Object.FindObjectOfType<LoginManager>() != null));
        Assert.True(Singleton<OptionManager>.Instance.IsServerSaved());
        // The exact list shows that no scene was requested twice or skipped.
        Assert.Equal(new[] { "UpdatePatch", "loading", "Login" }, Engine.SceneRequests);
    }

    [Fact]
    public void NewDevicePatchesFromTheCdnsStandInAndTheLoginSceneHasItsMusic()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(() =>
        {
            Cdn.Publish();
            // The login music is deleted here, so the clip found later must come from this run's
            // downloads.
            File.Delete(Path.Combine(Application.persistentDataPath, "MainBGM_Battle"));
        });

        Assert.True(Play(600, () => patch.m_MsgBoxYN.gameObject.activeSelf));   // the OBB's Wi-Fi question
        patch.m_MsgBoxYN.SendMessage("OnClick1stBtn");   // yes: the OBB, the zips, the patch list's files
        Assert.True(Play(3000, () => patch.m_MsgBoxOption.gameObject.activeSelf));   // the server box, all files in
        Assert.Equal(1, PlayerPrefs.GetInt(UpdatePatchManager.c_strSaveOBBVersion));
        patch.m_MsgBoxOption.SendMessage("OnClickYesBtn");

        Assert.True(Play(300, () => LoginManager.Instance != null));
        Assert.NotNull(CSoundManager.Instance.GetBGMClip("MainBGM_Battle"));   // LoadAllBgm's bundles, as Initialize reads them
        // The invariant culture keeps the '.' in the version string from being read as a thousands
        // separator.
        Assert.Equal(float.Parse(CdnServer.PatchVersion, System.Globalization.CultureInfo.InvariantCulture), PlayerPrefs.GetFloat(UpdatePatchManager.c_strSavePatchVersion), 5);
    }

    [Fact]
    public void NewDeviceAsksForTheServerOnlyOnceAllSeventeenZipsAreIn()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(Cdn.Publish);

        Assert.True(Play(600, () => patch.m_MsgBoxYN.gameObject.activeSelf));
        patch.m_MsgBoxYN.SendMessage("OnClick1stBtn");
        Assert.True(Play(3000, () => patch.m_MsgBoxOption.gameObject.activeSelf));
        Assert.Equal(UpdatePatchManager.c_ZipFileCount, PlayerPrefs.GetInt(UpdatePatchManager.c_strSaveZipCount));
    }

    [Fact]
    public void PatchSceneWithoutTheCdnShowsTheNetworkRetryBox()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>();
        Assert.NotNull(patch);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.False(string.IsNullOrEmpty(patch.m_LabelHeroin.text));

        Assert.True(Play(900, () => patch.m_MsgBoxNotice.gameObject.activeSelf));
        Assert.Equal(DBManager.Instance.GetText("error_network_1"), patch.m_MsgBoxNotice.m_DescLabel.text);
    }

    [Fact]
    public void TappingThePatchScreenShowsTheNextHeroineAndTip()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>();
        string heroine = patch.m_LabelHeroin.text, tip = patch.m_GameTip.text;

        patch.SendMessage("ExecuteTouchScreen");   // what the screen's button sends
        Assert.False(patch.m_BtnScreen.enabled);
        Engine.Run(10);

        Assert.NotEqual(heroine, patch.m_LabelHeroin.text);
        Assert.NotEqual(tip, patch.m_GameTip.text);
        Assert.True(patch.m_BtnScreen.enabled);
    }

    [Fact]
    public void BackKeyOpensTheQuitBoxWhoseExitButtonQuits()
    {
        // Both speed checks are held for 5 seconds, so no patch box is open when the back key is
        // pressed.
        Start<UpdatePatchManager>(() =>
        {
            // A slow CDN: no box is up yet while the speed check runs.
            foreach (string cdn in new[] { UpdatePatchManager.UpdateURL_AKAMAI, UpdatePatchManager.UpdateURL_ALIYUN })
                Cdn.DelayMs[cdn + UpdatePatchManager.SpeechCheckPath] = 5000;
        });
        MsgBoxExit quit = AppBackButtonManager.Instance.MsgExit;
        Assert.False(quit.gameObject.activeSelf);

        Input.KeysDown.Add(KeyCode.Escape);
        Engine.Run(1);
        Assert.True(quit.gameObject.activeSelf);
        Assert.Equal(DBManager.Instance.GetText("game_end_confirm"), quit.LabelDesc.text);

        quit.SendMessage("ExitBtnClick");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void LoadingSceneSwitchesToTheSceneAskedFor()
    {
        Start<UpdatePatchManager>();
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);

        // This loop runs without Play's sleep, so the scene change has to finish within plain
        // frames.
        Assert.True(Engine.Run(300, () => Object.FindObjectOfType<LoginManager>() != null));
        Assert.Equal(new[] { "UpdatePatch", "loading", "Login" }, Engine.SceneRequests);
        Assert.True(SingletonBehaviour<ThumbnailAtlasManager>.Instance.IsLoaded);
        Assert.Null(Object.FindObjectOfType<Loading>());
    }

    [Fact]
    public void GuestLoginReachesTheGameServerAndGoesOnToMain()
    {
        var server = new GameServer { Verbose = false };
        server.Start();
        try
        {
            Engine.Reset();
            Scenes.Reset();
            PlayerPrefs.DeleteAll();
            TutorialManager.CreateInstance = TutorialManager.EndTutorial = false;
            Singleton<OptionManager>.Instance.SpecServer = -1;
            // What the patch scene leaves: the server chosen and the patch version.
            Singleton<OptionManager>.Instance.SaveServerValue(eServer.custom_1);
            PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, UpdatePatchManager.c_fZipFileVersion);
            // Setting SceneLoader turns scene requests into real loads. Starting at InitManager
            // skips the patch scene altogether.
            Engine.SceneLoader = Scenes.Load;
            Scenes.Create(typeof(InitManager));
            SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);
            Assert.True(Play(300, () => LoginManager.Instance != null && LoginManager.Instance.m_LoginBtns.activeSelf));
            // Sixty frames with Play's sleeps stand in for the title's two seconds.
            Play(60);   // the title's two seconds (its music and the push plug-in start) before a tap

            LoginManager login = LoginManager.Instance;
            Cdn.Put(UpdatePatchManager.AppInfoURL, "<AppInfoFiles />");   // the network's reachability probe
            login.OnClickGuest();   // the guest button; a first guest confirms once in the hub box
            Assert.True(login.m_hubBtnBox.gameObject.activeSelf);
            login.m_hubBtnBox.SendMessage("OnClick1stBtn");
            Assert.True(Play(3000, () => login.m_InputBox.gameObject.activeSelf));   // a new player: the nickname box

            login.m_NickNameInput.text = "Striker";
            login.m_InputBox.SendMessage("OnClickYesBtn");
            login.m_2BtnBox.SendMessage("OnClick1stBtn");   // no referrer: confirm
            Assert.True(Play(3000, () => Engine.SceneRequests.Contains("main")));
            // Single fails unless exactly one player was created, so a repeated sign-up would show
            // up here.
            Assert.Equal("Striker", server.Players.Values.Single().NickName);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstLogin"));
        }
        finally
        {
            // The server is stopped in finally, and both network managers are reset, so a failed
            // run does not leave later tests connected to it.
            server.Stop();
            NetworkManager.Instance.Initialize();
            ChatNetworkManager.Instance.Initialize();
        }
    }

    [Fact]
    public void SpeedCheckKeepsTheCdnThatAnsweredFirst()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(() =>
        {
            // Both CDNs hold the speed file, but only the first one is delayed by 300 ms, so the
            // second answers first.
            Cdn.Put(UpdatePatchManager.UpdateURL_AKAMAI + UpdatePatchManager.SpeechCheckPath, new byte[64]);
            Cdn.DelayMs[UpdatePatchManager.UpdateURL_AKAMAI + UpdatePatchManager.SpeechCheckPath] = 300;
            Cdn.Put(UpdatePatchManager.UpdateURL_ALIYUN + UpdatePatchManager.SpeechCheckPath, new byte[64]);
        });

        Assert.True(Play(1500, () => PlayerPrefs.HasKey(UpdatePatchManager.c_strConnectURLKey)));
        Assert.Equal(eCONNECTURL.ALIYUN, UpdatePatchManager.eConnectURL);
        Assert.Equal(UpdatePatchManager.UpdateURL_ALIYUN, UpdatePatchManager.UpdateURL);
    }

    [Fact]
    public void OnlyTablesNewerThanTheSavedPatchAreDownloaded()
    {
        Start<UpdatePatchManager>(() =>
        {
            // The saved patch is 0.51001. Texts at the same version is not newer, while Skills at
            // 0.52001 is.
            UpdatedDevice(UpdatePatchManager.c_ZipFileCount, 0.51001f, "1.0.0");
            Cdn.Put(Live + "/UpdatePatchXml.xml", "<PatchFiles><PatchFile Version=\"0.51001\" Path=\"DB\" FileName=\"Texts\" />"
                + "<PatchFile Version=\"0.52001\" Path=\"DB\" FileName=\"Skills\" /></PatchFiles>");
            foreach (string table in new[] { "Texts", "Skills" })
            {
                Cdn.Put(Live + "/ver" + (table == "Texts" ? "0.51001" : "0.52001") + "/DB/" + table + ".scab", TableBundle(Path.Combine(Resources.Folder, "DB", table + ".xml")));
                File.Delete(Path.Combine(Application.persistentDataPath, table));
            }
        });

        // The 0.52 threshold is only passed once the Skills version has been saved.
        Assert.True(Play(600, () => PlayerPrefs.GetFloat(UpdatePatchManager.c_strSavePatchVersion) > 0.52f));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Skills")));
        // Both local files were deleted, so a missing Texts shows it was never fetched.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Texts")));
    }

    [Fact]
    public void NewerAppOnTheCdnAsksForTheStoreUpdate()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(() => UpdatedDevice(UpdatePatchManager.c_ZipFileCount, 0.51001f, "1.0.1"));

        Assert.True(Play(600, () => patch.m_MsgBoxNotice.gameObject.activeSelf));
        Assert.Equal(DBManager.Instance.GetText("ui_compress_update"), patch.m_MsgBoxNotice.m_DescLabel.text);
        // The OBB that UpdatedDevice wrote is expected to be gone by the time the store notice
        // shows.
        Assert.False(File.Exists(Util.GetOBBFilePath()));
    }

    [Fact]
    public void ZipsUnpackTheirTablesIntoTheDataFolder()
    {
        byte[] texts = Encoding.UTF8.GetBytes("<Texts />");
        UpdatePatchManager patch = Start<UpdatePatchManager>(() =>
        {
            UpdatedDevice(0, 0f, "1.0.0");
            // The patch list this process already knows (the zips carry no versions of their own).
            Singleton<ResourceDownLoadManager>.Instance.AddPatchFileInfo(new PatchFile { FileName = "Texts", Path = "DB", Version = "0.50205" });
            // Zip names are numbered from 1 to c_ZipFileCount under the device path. Only the
            // first zip holds a table; the others are empty.
            for (int n = 1; n <= UpdatePatchManager.c_ZipFileCount; n++)
            {
                var zip = new MemoryStream();
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                    if (n == 1)
                        using (Stream entry = archive.CreateEntry("Texts.scab").Open()) entry.Write(texts);
                Cdn.Put(UpdatePatchManager.UpdateURL_AKAMAI + UpdatePatchManager.DeviceURL + "/" + string.Format(UpdatePatchManager.strZipFileName, n), zip.ToArray());
            }
            File.Delete(Path.Combine(Application.persistentDataPath, "Texts"));
        });
        Assert.True(Play(600, () => patch.m_MsgBoxNotice.gameObject.activeSelf));   // the download notice
        patch.m_MsgBoxNotice.SendMessage("OnClickYesBtn");

        Assert.True(Play(1500, () => PlayerPrefs.GetInt(UpdatePatchManager.c_strSaveZipCount) == UpdatePatchManager.c_ZipFileCount));
        Assert.Equal(texts, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Texts")));
        // The saved version comes from the preloaded patch list entry.
        Assert.Equal(0.50205f, PlayerPrefs.GetFloat(UpdatePatchManager.c_strSavePatchVersion), 5);
    }

    [Fact]
    public void ServerStopOnTheCdnShowsTheMaintenanceNoticeWithTheTimeLeft()
    {
        // The end time is two hours ahead. A few seconds pass before the notice reads it, so the
        // remaining time begins with 01:5.
        string end = DateTime.Now.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss zzz", new System.Globalization.CultureInfo("en-US"));
        Start<UpdatePatchManager>(() =>
        {
            UpdatedDevice(UpdatePatchManager.c_ZipFileCount, 0.51001f, "1.0.0");
            Cdn.Put(Live + "/AppInfo.xml", "<AppInfoFiles><AppInfoFile AppVersion=\"1.0.0\" ObbVersion=\"0\" ServerStop=\"1\" SpecServer=\"-1\" SpecServerOnly=\"0\" MaintenanceEndTime=\"" + end + "\" /></AppInfoFiles>");
        });

        Assert.True(Play(600, () => Object.FindObjectsOfType<MaintenanceNotice>().Any(n => n.remainTime.text.Length > 0)));
        MaintenanceNotice notice = Object.FindObjectsOfType<MaintenanceNotice>().First(n => n.remainTime.text.Length > 0);
        Assert.StartsWith("01:5", notice.remainTime.text);
        // The extra buttons are shown only when the known language is Korean.
        Assert.Equal(Singleton<OptionManager>.Instance.KnownLanguage == eLanguage.ko, notice.krBtns.activeSelf);
    }

    [Fact]
    public void NewerObbOnTheCdnIsAskedForDownloadedAndItsVersionKept()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>(() =>
        {
            UpdatedDevice(0, 0f, "1.0.0");
            Cdn.Put(Live + "/AppInfo.xml", "<AppInfoFiles><AppInfoFile AppVersion=\"1.0.0\" ObbVersion=\"3\" ServerStop=\"0\" SpecServer=\"-1\" SpecServerOnly=\"0\" MaintenanceEndTime=\"\" /></AppInfoFiles>");
            // The OBB's name is built from the app version code and APP_ID, so these must match
            // what the patch scene asks for.
            Cdn.Put(Live + string.Format("/main.{0}.{1}.obb", Util.GetAppVersionCode(), C2SHub2Plugin.C2SHub.APP_ID), new byte[100]);
            File.Delete(Util.GetOBBFilePath());
        });
        Assert.True(Play(600, () => patch.m_MsgBoxYN.gameObject.activeSelf));   // the Wi-Fi question
        patch.m_MsgBoxYN.SendMessage("OnClick1stBtn");

        Assert.True(Play(600, () => PlayerPrefs.GetInt(UpdatePatchManager.c_strSaveOBBVersion) == 3));
        // The length matches the 100 bytes served, which shows the deleted file was replaced by
        // the download.
        Assert.Equal(100, new FileInfo(Util.GetOBBFilePath()).Length);
    }
}
