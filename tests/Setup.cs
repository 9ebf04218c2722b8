using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

static class Setup
{
    // The host plays Unity's part in every test, as in the program.
    [ModuleInitializer]
    internal static void Init() { Scenes.Register(); }

    /// <summary>Starts the server's stand-in on the client's fixed ports, which another run of tests on this
    /// machine may hold a while: waits for them, two minutes at most.</summary>
    internal static void Listen(GameServer server)
    {
        for (Stopwatch sw = Stopwatch.StartNew(); ; Thread.Sleep(200))
            try { server.Start(); return; }
            catch (System.Net.Sockets.SocketException) when (sw.Elapsed.TotalSeconds < 120) { server.Stop(); }
    }

    /// <summary>The device as the patch scene and the login's first steps leave it, pointed at the server's
    /// stand-in on this machine (the client's own server setting): the saved patch version, the hub's guest
    /// sign-in (its uid is the login id), the reachability probe answered before a connect.</summary>
    internal static void GuestOfTheLocalServer(float patchVersion = UpdatePatchManager.c_fZipFileVersion)
    {
        Singleton<OptionManager>.Instance.Server = eServer.custom_1;
        Singleton<OptionManager>.Instance.SpecServer = -1;
        PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, patchVersion);
        C2SHubManager.Instance.Init(null);
        C2SHubManager.Instance.GuestLogin(null);
        PlayerAssetManager.Instance.AssetInfo.IsGuest = true;
        Cdn.Clear();
        Cdn.Put(UpdatePatchManager.AppInfoURL, "<AppInfoFiles />");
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
