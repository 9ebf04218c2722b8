using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
        TutorialManager.CreateInstance = false;             // a player past the tutorial (a flag that outlives a run)
        Server.Start();
        GuestOfTheLocalServer();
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
    public void ScoutTenForCrystalsAddsTenCards()
    {
        GachaScenePanel panel = GachaPage(10 * GachaSceneTab.GachaCashCost, false);
        int before = Me.Cards.Count;
        Click(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnClickGo10Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");               // the rare draw's warning

        Assert.True(Answered(() => !panel.gameObject.activeSelf));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
        Assert.Equal(before + 10, Me.Cards.Count);
        Assert.All(Me.Cards.Skip(before), c => Assert.Equal(10201, Singleton<Inventory>.Instance.GetCard(c.iHandle).ID));
    }

    [Fact]
    public void ADueFreeScoutDoesNotPayForTenDraws()
    {
        GachaScenePanel panel = GachaPage(9 * GachaSceneTab.GachaCashCost, true);
        Click(panel.m_RareGachaTab.GetComponent<GachaSceneTab>(), "OnClickGo10Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");
        Engine.Run(5);

        Assert.True(MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf);  // go to the crystal shop?
        Assert.False(Got(MSG_COMMAND.CS_GACHA));
        Assert.True(GachaScenePanel.IsFreeGachaTime);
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

    [Fact]
    public void VipStoreSellsAChosenCardForItsCurrency()
    {
        ShopAnswers.State(Me).SavedPoint = 150;
        ShopAnswers.State(Me).VipRemain[1] = 2;
        LogIn();
        Scenes.Create(typeof(SubSceneManager));                               // the main scene is up
        Scenes.Create(typeof(MenuMain));
        Engine.Run(2);
        Click((TopUserInfo)Scenes.Create(typeof(TopUserInfo)), "DimensionStoneBtnClick");
        Assert.True(Answered(() => MenuMain.instance.MsgBoxVipStore != null)); // the vip_store sub-scene

        MsgBoxVipStore store = MenuMain.instance.MsgBoxVipStore;
        VipStoreSelectItem slot = (VipStoreSelectItem)Scenes.Create(typeof(VipStoreSelectItem));
        store.m_MsgBoxSelectItem.m_Items.Add(slot);
        // The chooser's "all" filter tab reports to the chooser, as the scene wires it.
        store.m_MsgBoxSelectItem.m_StartCheckbox.eventReceiver = store.m_MsgBoxSelectItem.gameObject;
        store.m_MsgBoxSelectItem.m_StartCheckbox.functionName = "OnActivateAllFilterBtn";
        store.m_MsgBoxSelectItem.m_StartCheckbox.startsChecked = false;
        Engine.Run(2);
        store.OnClickBuyBtn(1);                                               // a "select" category: the chooser opens
        Engine.Run(2);
        Assert.Equal(1, slot.Data.Key);
        Click(store.m_MsgBoxSelectItem, "OnClickItem", slot.gameObject);
        Click(store.m_MsgBoxBuy, "OnClickYesBtn");

        Assert.True(Answered(() => PlayerAssetManager.Instance.DimensionStone == 50));
        Assert.Equal(1, ShopAnswers.State(Me).VipRemain[1]);                 // one purchase left this term
    }

    [Fact]
    public void GiftBoxOpensIntoItsReward()
    {
        LogIn();
        MsgBoxOpenGiftBoxBehaviour box = (MsgBoxOpenGiftBoxBehaviour)Scenes.Create(typeof(MsgBoxOpenGiftBoxBehaviour));
        MsgBoxManager.Instance.MsgBoxReward.gameObject.SetActive(false);
        Click(box, "OnClickOpenBtn");

        Assert.True(Answered(() => PlayerAssetManager.Instance.AssetInfo.Gold == 1000));
        Assert.True(Answered(() => MsgBoxManager.Instance.MsgBoxReward.gameObject.activeSelf));
        Click(box, "OnClickOpenBtn");                                         // no box left: nothing more
        Engine.Run(20);
        Assert.Equal(1000, Me.Gold);
    }

    [Fact]
    public void PackageShowsThePriceTextOfItsStoreProduct()
    {
        DBManager.Instance.AllLoadResourceXml(() => { });
        PackageItem item = (PackageItem)Scenes.Create(typeof(PackageItem));
        item.SetData(new BasicCash { id = 3, stone = 1200 });                 // crystals row 3: the gift box package
        Assert.Equal(DBManager.Instance.GetText("price_3"), item.m_PriceLabel.text);
        Assert.NotEqual(string.Empty, item.m_PriceLabel.text);
        Assert.Equal("1,200", item.m_CrystalCntLabel.text);
    }

    [Fact]
    public void GoldBoughtWithCrystals()
    {
        Me.Stone = 50;
        LogIn();
        MsgBoxManager.Instance.MsgBoxYN_Shop.m_CashIcon.atlas = new GameObject("shop atlas").AddComponent<UIAtlas>();   // as the scene sets it
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyGold(new Gold { Gold_id = 2, Gold_number = 2000 });   // GoldListItem
        Click(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnClickYesBtn");

        Assert.True(Answered(() => PlayerAssetManager.Instance.AssetInfo.Gold == 2000));
        Assert.Equal(30, PlayerAssetManager.Instance.Cash);
        Assert.True(Answered(() => MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf));
    }

    [Fact]
    public void SpiritAndInventorySlotsBoughtWithCrystals()
    {
        Me.Stone = 50;
        Me.Spirit = 1;
        LogIn();
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.BP);   // ShopSubMenu's LP button
        Click(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnClickYesBtn");
        Assert.True(Answered(() => PlayerAssetManager.Instance.AssetInfo.Spirit == Me.MaxSpirit));

        ushort slots = PlayerAssetManager.Instance.AssetInfo.MaxInven;
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.INVENTORY);
        Click(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnClickYesBtn");
        Assert.True(Answered(() => PlayerAssetManager.Instance.AssetInfo.MaxInven == slots + 3));
        Assert.Equal(50 - 2 * ShopAnswers.State(Me).ShopPrice, PlayerAssetManager.Instance.Cash);
    }

    [Fact]
    public void MatchPackBoughtWithCrystalsRefreshesTheMatchShop()
    {
        Me.Stone = 50;
        BasicMatchMakret pack = new BasicMatchMakret { index = 1, match_id = 1, count = 5, price_type = 2, price = 20, remain_count = 1 };
        ShopAnswers.State(Me).MatchPacks.Add(pack);
        LogIn();
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyMatch(pack);              // MatchShopListItem's buy button
        Click(MsgBoxManager.Instance.MsgBoxYN_Shop, "OnClickYesBtn");

        Assert.True(Answered(() => PlayerAssetManager.Instance.Cash == 30));
        Assert.True(Answered(() => Got(MSG_COMMAND.CS_SHOP_MATCH_LIST)));   // the list is asked again
        Assert.True(MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf);
        Assert.Equal(0, ShopAnswers.State(Me).MatchPacks[0].remain_count);
    }

    [Fact]
    public void DefaultPackagesAreTakenFromTheServer()
    {
        ShopAnswers.State(Me).Packages = new[] { 12, 5, 7, 0 };
        ShopAnswers.State(Me).PackageRemainBuy = new[] { 1, 2, 3, 0 };
        LogIn();
        PackageNoticeBehaviour notice = (PackageNoticeBehaviour)Scenes.Create(typeof(PackageNoticeBehaviour));
        notice.StopAndReqInfo();

        CashPriceManager prices = Singleton<CashPriceManager>.Instance;
        Assert.True(Answered(() => prices.BonusPackageID == 5));
        Assert.Equal(12, prices.OneYearPackageID);                           // id 12 first: the 1-year package
        Assert.Equal(7, prices.MonthlyPackageID);                            // and the monthly moves to index 2
        Assert.Equal(3, prices.MonthlyPackageRemainCnt);
        Assert.True(prices.BonusPackageEndTime > DateTime.Now.AddSeconds(ShopAnswers.State(Me).PackageSec - 60));
    }

    [Fact]
    public void BeginnerPackageShowsItsPriceAndFailsUnpaid()
    {
        Me.Stone = 5;
        LogIn();
        Assert.NotNull(DRATADEXInAppPurchaseManager.Instance);
        Engine.Run(2);
        // The package's row of the price list the server sends (SC_CashList): crystals row 4, the beginner package.
        Singleton<CashPriceManager>.Instance.PutInData(new BasicCash { id = 4, stone = 100, gold = 5000,
            card_box = new uint[0], card_box_count = new byte[0], item_box = new uint[0], item_box_count = new byte[0] });
        MsgBoxYN_BuyBeginnerPackage box = MsgBoxManager.Instance.MsgBoxBuyBeginnerPackage;
        box.Open();                                                          // MenuMain's beginner package button
        Assert.True(Answered(() => box.gameObject.activeSelf));
        Assert.Equal(DBManager.Instance.GetText("price_4"), box.m_YBtnLabel.text);

        PlayerAssetManager.Instance.AssetInfo.IsGuest = false;               // a bound account buys straight away
        Click(box, "OnClickYesBtn");
        Assert.True(Answered(() => Server.Received.Count(c => c == MSG_COMMAND.CS_PURCHASE_TRANSACTION) == 2));
        Engine.Run(5);
        Assert.Equal(5, PlayerAssetManager.Instance.Cash);
        Assert.Equal(0, PlayerAssetManager.Instance.AssetInfo.Gold);
    }

    [Fact]
    public void AfterAMatchTheLobbyOffersItsPackageWhichFailsUnpaid()
    {
        Me.Stone = 5;
        ShopAnswers.State(Me).MatchPackage = 2;                              // packages row 2: one item, crystals row 3
        LogIn();
        Scenes.Create(typeof(SubSceneManager));
        Scenes.Create(typeof(MenuMain));
        Assert.NotNull(DRATADEXInAppPurchaseManager.Instance);
        Engine.Run(2);
        Singleton<CashPriceManager>.Instance.PutInData(new BasicCash { id = 3, stone = 1200,   // from SC_CashList
            card_box = new uint[0], card_box_count = new byte[0], item_box = new uint[0], item_box_count = new byte[0] });
        // MenuMain's lobby start after a match of this type asks which package to offer:
        NetworkManager.Instance.ReqSendMsg(new CS_MatchPackage { match_type = 1 });

        Assert.True(Answered(() => MenuMain.instance.MsgBoxDailyPackage != null && MenuMain.instance.MsgBoxDailyPackage.gameObject.activeSelf));
        MsgBoxDailyPackage box = MenuMain.instance.MsgBoxDailyPackage;
        Assert.Equal(DBManager.Instance.GetText("price_3"), box.m_SingularItem.m_PriceLabel.text);
        PlayerAssetManager.Instance.AssetInfo.IsGuest = false;
        Click(box.m_SingularItem, "OnClickBuyBtn");
        Assert.True(Answered(() => Server.Received.Count(c => c == MSG_COMMAND.CS_PURCHASE_TRANSACTION) == 2));
        Engine.Run(5);
        Assert.Equal(5, PlayerAssetManager.Instance.Cash);
    }
}
