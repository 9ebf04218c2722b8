using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

static class Setup
{
    /// <summary>The CDN's stand-in (stubs/cdn) in this process, holding what a fresh device downloads.</summary>
    internal static readonly CdnServer Cdn = new CdnServer { Verbose = false }.Start();

    // The host plays Unity's part in every test, as in the program; the client reaches the CDN's stand-in
    // as its HTTP proxy (as http_proxy points the program at it).
    [ModuleInitializer]
    internal static void Init()
    {
        Scenes.Register();
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(Cdn.Address) { BypassProxyOnLocal = true };
    }

    /// <summary>Starts the server's stand-in on the client's fixed ports, which another run of tests on this
    /// machine may hold a while: waits for them, two minutes at most.</summary>
    internal static void Listen(GameServer server)
    {
        for (Stopwatch sw = Stopwatch.StartNew(); ; Thread.Sleep(200))
            try { server.Start(); return; }
            catch (System.Net.Sockets.SocketException) when (sw.Elapsed.TotalSeconds < 120) { server.Stop(); }
    }

    /// <summary>The match managers outlive a test (static): a new run of the program starts without a match
    /// under way (as the login clears it), the partner of a match started and never ended (its end clears
    /// it), or the special matches of the last run.</summary>
    internal static void NewRun()
    {
        MatchManager.Instance.InitializePlayStart();
        FriendListManager.Instance.LastPlayedPartner = null;
        MatchManager.Instance.dicSpecialMatch.Clear();
        MatchManager.Instance.dicChapterEndTimes.Clear();
    }

    /// <summary>The device as the patch scene and the login's first steps leave it, pointed at the server's
    /// stand-in on this machine (the client's own server setting): the saved patch version, the hub's guest
    /// sign-in (its uid is the login id), the CDN holding what the patch downloads (the reachability probe
    /// answered before a connect) and the patch list the patch scene keeps, whose listed files the program
    /// fetches when the data folder lacks them.</summary>
    internal static void GuestOfTheLocalServer(float patchVersion = UpdatePatchManager.c_fZipFileVersion)
    {
        Singleton<OptionManager>.Instance.Server = eServer.custom_1;
        Singleton<OptionManager>.Instance.SpecServer = -1;
        PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, patchVersion);
        C2SHubManager.Instance.Init(null);
        C2SHubManager.Instance.GuestLogin(null);
        PlayerAssetManager.Instance.AssetInfo.IsGuest = true;
        Cdn.Clear();
        Cdn.Publish();
        using (WWW list = new WWW(UpdatePatchManager.UpdateURL + UpdatePatchManager.DeviceURL + UpdatePatchManager.ServicePath + "/UpdatePatchXml.xml"))
        {
            var rows = new InfoXmlDBHandler<PatchFile>();
            new SmallXmlParser().Parse(new System.IO.StringReader(list.text), rows);
            foreach (PatchFile file in rows.DataList)
                if (!Singleton<ResourceDownLoadManager>.Instance.IsPatchFile(file.FileName)) Singleton<ResourceDownLoadManager>.Instance.AddPatchFileInfo(file);
        }
    }

    /// <summary>Plays the match as the player taps, at most the given frames: each time the command panel
    /// offers commands (its buttons carry their handler's name), the first one offered (shoot,
    /// attack/steal, long pass, pass/block, wait), told to tapped. True once the stage has ended.</summary>
    internal static bool TapTheFirstCommandUntilTheEnd(int frames, Action<string> tapped = null)
    {
        return Engine.Run(frames, () =>
        {
            if (BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND) return true;
            if (CommandPanelManager.Instance.CommandClick) return false;
            foreach (string name in new[] { "CommandShoot", "CommandAttack", "CommandLongPass", "CommandPass", "CommandWait" })
            {
                Transform command = CommandPanelManager.Instance.transform.Find("Command/" + name);
                var button = command.Find("BattleCommandBtn").GetComponent<UIButtonMessage>();
                if (string.IsNullOrEmpty(button.functionName) || command.GetComponent<TweenPosition>().enabled || !command.gameObject.activeInHierarchy) continue;
                tapped?.Invoke(button.functionName);
                UICamera.Click(button.gameObject);
                break;
            }
            return false;
        });
    }

    /// <summary>The popups of a match's end as the player taps them: the result popup's close, then the clear
    /// popup's taps or the lose popup's close while in the Battle scene, until back (at most 20 s).</summary>
    internal static bool TapThroughTheEndPopups(Func<bool> back)
    {
        BattleResultPopup result = PopupPanelManager.Instance.TransformResult.GetComponent<BattleResultPopup>();
        if (!Until(() => result.gameObject.activeSelf)) return false;
        Engine.Run(10);
        Engine.Call(result, "CloseBtnClick", null, out _);
        BattleClearPopup clear = PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>();
        BattleLosePopup lose = PopupPanelManager.Instance.BattleLosePopup;
        return Until(() =>
        {
            if (Engine.SceneRequests[^1] == "Battle" && lose.gameObject.activeSelf) Engine.Call(lose, "CloseBtnClick", null, out _);
            else if (Engine.SceneRequests[^1] == "Battle" && clear.gameObject.activeSelf) Engine.Call(clear, "AlphaClearPopupBtnClick", null, out _);
            Engine.Run(5);
            return back();
        }, 20);
    }

    /// <summary>Runs frames (with real time passing for the sockets) until done, at most the given seconds.</summary>
    internal static bool Until(Func<bool> done, double seconds = 10)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.Elapsed.TotalSeconds > seconds) return false;
            Engine.Frame();
            Thread.Sleep(2);
        }
        return true;
    }
}
