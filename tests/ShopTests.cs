using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>A logged-in client against the game server's stand-in on loopback, with the shared popups
/// (MsgBoxManager) standing: the shop and progression tests build on it.</summary>
public abstract class LoggedInTests : IDisposable
{
    protected readonly GameServer Server = new GameServer { Verbose = false };

    protected LoggedInTests()
    {
        Engine.Reset();
        Scenes.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Create(typeof(InitManager));
        Server.Start();
        Singleton<OptionManager>.Instance.Server = eServer.custom_1;
        Singleton<OptionManager>.Instance.SpecServer = -1;
        C2SHubManager.Instance.Init(null);
        Engine.Run(3);
        C2SHubManager.Instance.GuestLogin(null);
        Engine.Run(3);
        PlayerAssetManager.Instance.AssetInfo.IsGuest = true;
        // What NetworkManager.Start takes off its two prefabs (a missing prefab's placeholder is blank).
        SceneAssets.Components["NetworkWaitUI.m_SpinObject"] = new[] { "CCheckNetResponse" };
        Prefab("Prefab/Loading/NetworkWaitPanel", typeof(NetworkWaitUI));
        Prefab("Prefab/Loading/NetworkMsgBox", typeof(MsgBoxYNBehaviour));
        // NetworkManager outlives the scenes (DontDestroyOnLoad), its waiting UI does not: a new run of
        // the program starts it again.
        typeof(NetworkManager).GetProperty("IsStarted").SetValue(NetworkManager.Instance, false);
        Engine.Call(NetworkManager.Instance, "Start", null, out bool started);
        Assert.NotNull(DRATADEXPushManager.Instance);
        Engine.Run(2);
    }

    static void Prefab(string path, Type component)
    {
        GameObject prefab = (GameObject)Resources.Load(path);
        if (prefab.GetComponent(component) == null) Scenes.Wire(prefab.AddComponent(component), 0);
    }

    public void Dispose()
    {
        Server.Stop();
        NetworkManager.Instance.Initialize();
    }

    protected static bool Until(Func<bool> done, double seconds = 10)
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

    protected PlayerRecord Me { get { return Server.GetPlayer(C2SHubManager.Instance.GuestUID); } }
    protected bool Got(MSG_COMMAND cmd) { lock (Server.Received) return Server.Received.Contains(cmd); }

    /// <summary>Logs in (the record comes with it) and stands the shared popups up.</summary>
    protected void LogIn()
    {
        DBManager.Instance.AllLoadResourceXml(() => { });
        if (string.IsNullOrEmpty(Me.NickName)) Me.NickName = "Buyer";
        PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, 1.001f);   // the patch scene's record
        // The socket as NetworkManager opens it once its reachability probe of the CDN succeeds (no CDN here).
        const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(NetworkManager).GetField("m_UserID", Own).SetValue(NetworkManager.Instance, new byte[0]);
        typeof(NetworkManager).GetMethod("CreateTcpClientConnection", Own).Invoke(NetworkManager.Instance, new object[] { false, 0 });
        Assert.True(Until(() => Got(MSG_COMMAND.CS_SPONSOR_LIST)));
        Scenes.Create(typeof(MsgBoxManager));
        Engine.Run(2);
    }

    protected static bool Answered(Func<bool> done) { return Until(done); }

    protected static void Click(Component target, string handler, object arg = null)
    {
        Engine.Call(target, handler, arg, out bool found);
        Assert.True(found, handler);
    }
}

// Scouting and the shop, each from its button through the request, the server stand-in's reply and
// the handler's result; then the rules they rest on.
public class ShopTests : LoggedInTests
{
    GachaScenePanel GachaPage(long crystals, bool freeDrawDue)
    {
        Me.Stone = crystals;
        ShopAnswers.State(Me).GachaPool = new List<int> { 10201 };
        ShopAnswers.State(Me).FreeGachaAt = freeDrawDue ? DateTime.MinValue : DateTime.Now.AddDays(1);
        LogIn();
        NetworkManager.Instance.ReqSendMsg(new CS_Gacha_Page());          // MenuMain.OnClickGacha
        Assert.True(Answered(() => GachaScenePanel.IsFreeGachaTime == freeDrawDue));
        GachaScenePanel panel = (GachaScenePanel)Scenes.Create(typeof(GachaScenePanel));
        Engine.Run(2);
        return panel;
    }

    [Fact]
    public void ScoutOneForCrystalsAddsTheCardAndShowsTheDraw()
    {
        GachaScenePanel panel = GachaPage(100, false);
        Click(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnConfirmGo1");

        Assert.True(Answered(() => !panel.gameObject.activeSelf));       // the panel gives way to the draw
        Assert.Equal(100 - GachaSceneTab.GachaCashCost, PlayerAssetManager.Instance.Cash);
        Assert.Equal(10201, Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle).ID);
    }

    [Fact]
    public void ScoutWithoutEnoughCrystalsIsRefusedBeforeAnyRequest()
    {
        GachaScenePanel panel = GachaPage(GachaSceneTab.GachaCashCost - 1, false);
        Click(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnConfirmGo1");
        Engine.Run(5);

        Assert.True(MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf);  // go to the crystal shop?
        Assert.False(Got(MSG_COMMAND.CS_GACHA));
    }

    [Fact]
    public void FreeScoutCostsNothingAndStartsItsCoolTime()
    {
        GachaScenePanel panel = GachaPage(0, true);
        Click(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnConfirmGo1");

        Assert.True(Answered(() => !panel.gameObject.activeSelf));
        Assert.False(GachaScenePanel.IsFreeGachaTime);
        Assert.True(GachaScenePanel.FreeGachaTime > DateTime.Now.AddSeconds(GachaScenePanel.FreeGachaTermSec - 60));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
    }

    [Fact]
    public void BuyingCrystalsWithRealMoneyFailsUnpaidAndGrantsNothing()
    {
        Me.Stone = 5;
        LogIn();
        Assert.NotNull(DRATADEXInAppPurchaseManager.Instance);
        Engine.Run(2);
        BasicCash crystals = new BasicCash { id = 1, stone = 10 };
        // CashListItem.OnClickBuyBtn opens the box (MsgBoxYN_Shop.OpenBuyCash); its Yes buys:
        Engine.Call(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnBuyCash", crystals, out bool found);

        // The store answers unpaid: the transaction the server opened is dropped again.
        Assert.True(Answered(() => Server.Received.Count(c => c == MSG_COMMAND.CS_PURCHASE_TRANSACTION) == 2));
        Engine.Run(5);
        Assert.Equal(5, PlayerAssetManager.Instance.Cash);
        Assert.Equal(5, Me.Stone);
    }

    [Fact]
    public void StaminaBoughtWithCrystalsRefillsIt()
    {
        Me.Stone = 50;
        Me.Stamina = 1;
        LogIn();
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.ST);   // ShopSubMenu.OnClickSTBtn
        Click(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnClickYesBtn");

        Assert.True(Answered(() => PlayerAssetManager.Instance.AssetInfo.Stamina == Me.MaxStamina));
        Assert.Equal(50 - ShopAnswers.State(Me).ShopPrice, PlayerAssetManager.Instance.Cash);
        Assert.True(Answered(() => MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf));
    }
}
