/*
 * Tests that drive the shop and scouting screens through their own click handlers, from the main
 * scene to the server's reply and the client's resulting state. Each test first seeds the server's
 * per-player answers (ShopAnswers, ProgressionAnswers, keyed by Me) and Me's own fields, and only
 * then enters the main scene, so the requests sent on entry already get those answers. Handlers
 * are invoked by name through Click. Until runs frames while replies arrive, and the assertions
 * compare the client's PlayerAssetManager or Inventory with the server's records. RareTab and the
 * skill test store the scouting panel in m_Panel, which TapThroughTheShow reads afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Scouting and the shop, each from the main menu's button on the main scene as the host loads it,
// through the request, the server stand-in's reply and the handler's result; then the rules they rest on.
public class ShopTests : MainSceneFixture
{
    /// <summary>
    /// Set in the constructor, so every test in the class has this value on Me before its own
    /// seeding and before EnterMain.
    /// </summary>
    public ShopTests() { Me.Tutorial = TutorialManager.c_nCompleteStep; }    // a returning player, past the tutorial

    /// <summary>
    /// Handlers are reached by name, so a private handler can be called without a real tap. arg is
    /// passed straight to the handler, for example a slot's GameObject for OnClickItem or a bool
    /// for the filter toggles.
    /// </summary>
    static void Click(Component target, string handler, object arg = null)
    {
        // Engine.Call reports whether the handler was found. The assertion, labelled with the
        // handler's name, turns a renamed or missing handler into a failure instead of a silent
        // no-op.
        Engine.Call(target, handler, arg, out bool found);
        Assert.True(found, handler);
    }

    /// <summary>
    /// Read anew from MsgBoxManager on every use rather than cached, so each access gets whatever
    /// instance the manager currently holds.
    /// </summary>
    static MsgBoxYN_ShopBehaviour ShopBox { get { return MsgBoxManager.Instance.MsgBoxYN_Shop; } }
    /// <summary>
    /// Counts the commands m_Server has received, which distinguishes a first request from a
    /// repeated one. Counting happens inside a lock on the Received list, so the read sees a
    /// consistent list if entries are added to it elsewhere.
    /// </summary>
    int Sent(MSG_COMMAND cmd) { lock (m_Server.Received) return m_Server.Received.Count(c => c == cmd); }

    /// <summary>Main, with the season's thumbnails loaded as the loading scene loads them after a login (the draw's show
    /// draws the cards).</summary>
    MenuMain EnterMainWithThumbnails()
    {
        // The atlas load starts only after main has been entered, then Until waits for IsLoaded
        // with its default 10 seconds.
        MenuMain main = EnterMain();
        SingletonBehaviour<ThumbnailAtlasManager>.Instance.StartLoadAtlas();
        Assert.True(Until(() => SingletonBehaviour<ThumbnailAtlasManager>.Instance.IsLoaded));
        return main;
    }

    /// <summary>The scouting scene from the main menu's scout button.</summary>
    GachaSceneTab RareTab(long crystals, bool freeDrawDue)
    {
        // Set before entering main so the login's asset reply carries this crystal count.
        Me.Stone = crystals;
        // A one-card pool means any single draw yields card 10201.
        ShopAnswers.State(Me).GachaPool = new List<int> { 10201 };
        // DateTime.MinValue puts the free draw in the past, so it is due now. A day ahead means it
        // is not due yet.
        ShopAnswers.State(Me).FreeGachaAt = freeDrawDue ? DateTime.MinValue : DateTime.Now.AddDays(1);
        MenuMain main = EnterMainWithThumbnails();
        Click(main, "OnClickGacha");
        // The lambda both finds the panel and stores it in m_Panel. It also waits until the
        // panel's IsFreeGachaTime matches the seeded state, so the tab is not used before that
        // value agrees with the server's answer.
        Assert.True(Until(() => (m_Panel = UnityEngine.Object.FindObjectOfType<GachaScenePanel>()) != null && GachaScenePanel.IsFreeGachaTime == freeDrawDue));
        // Two more frames run before the tab is handed to the test.
        Engine.Run(2);
        return m_Panel.m_RareGachaTab.GetComponent<GachaSceneTab>();
    }

    /// <summary>
    /// Shared between RareTab, the skill test and TapThroughTheShow. It must be set before
    /// TapThroughTheShow runs.
    /// </summary>
    GachaScenePanel m_Panel;

    [Fact]
    public void ScoutOneForCrystalsFromTheMainMenuAddsTheCardAndShowsTheDraw()
    {
        // With 100 crystals the single paid draw costs GachaCashCost, so the client's cash should
        // drop to 100 minus that cost.
        GachaSceneTab rare = RareTab(100, false);
        Click(rare, "OnClickGo1Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");             // the rare draw's warning

        // The panel turning inactive signals that the draw's reply has been handled and the show
        // has taken over.
        Assert.True(Until(() => !m_Panel.gameObject.activeSelf));            // the panel gives way to the draw
        GachaPerformPage show = m_Panel.m_PerformPage;
        Assert.True(show.gameObject.activeSelf);
        Assert.Equal(100 - GachaSceneTab.GachaCashCost, PlayerAssetManager.Instance.Cash);
        // The newest card in Me's list is looked up in the client's inventory by its handle, so
        // both sides must agree on the drawn id.
        Assert.Equal(10201, Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle).ID);

        Assert.Equal(new[] { 10201 }, TapThroughTheShow());
    }

    /// <summary>The draw's show tapped through: the ship launched, each new card's show and its card popup closed,
    /// the result popup tapped; the scouting panel is back. The cards whose popups were closed, in turn.</summary>
    List<int> TapThroughTheShow()
    {
        // Everything is looked up once before the loop, because the loop only taps and reads these
        // objects.
        GachaPerformPage show = m_Panel.m_PerformPage;
        ShowEffect newCard = show.m_GachaFinishPopup.m_ShowEffect;
        CardInfoPopup info = MsgBoxManager.Instance.CardInfoPopup;
        var shown = new List<int>();
        // Each pass taps the screen, then the new card's effect once it is clickable, then closes
        // the card popup once its close button is enabled. This repeats until the scouting panel
        // is active again, for at most 60 seconds.
        Assert.True(Until(() =>
        {
            Click(show, "OnClickScreen");
            if (newCard.gameObject.activeInHierarchy && newCard.GetComponent<UIButtonMessage>().enabled) UICamera.Click(newCard.gameObject);
            // An id of 0 marks a pass where no closable card popup is showing.
            int card = info.gameObject.activeSelf && info.m_CloseBtn.isEnabled ? info.CardInfo.ID : 0;
            // The card is recorded only when the close handler itself returned true. A popup that
            // is still showing on the next pass is therefore not counted twice.
            if (card != 0 && Engine.Call(info, "OnClickCloseBtn", null, out bool _) is true) shown.Add(card);
            return m_Panel.gameObject.activeSelf;
        }, 60));
        Assert.False(show.gameObject.activeSelf);
        return shown;
    }

    [Fact]
    public void ScoutTenForCrystalsAddsTenCardsAndShowsEachNewOne()
    {
        // Exactly ten times the cost, so a successful ten-draw leaves the client's cash at 0.
        GachaSceneTab rare = RareTab(10 * GachaSceneTab.GachaCashCost, false);
        int[] pool = { 10301, 10501, 10201 };
        // The pool is replaced after RareTab, which had set a one-card pool. The draws now cycle
        // through these three ids.
        ShopAnswers.State(Me).GachaPool = pool.ToList();
        int before = Me.Cards.Count;
        Click(rare, "OnClickGo10Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");

        Assert.True(Until(() => !m_Panel.gameObject.activeSelf));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
        Assert.Equal(before + 10, Me.Cards.Count);
        // Draw i yields pool[i % 3]. For example, draws 0 to 3 give 10301, 10501, 10201, 10301,
        // and so on through draw 9.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => pool[i % 3]), Me.Cards.Skip(before).Select(c => Singleton<Inventory>.Instance.GetCard(c.iHandle).ID));
        // The ten cards hold three distinct ids, so three popups are expected, in the order each
        // id was first drawn.
        Assert.Equal(pool, TapThroughTheShow());                              // each new card's show waits for the one before
    }

    [Fact]
    public void ADueFreeScoutDoesNotPayForTenDraws()
    {
        // With nine times the cost, ten paid draws are unaffordable. A due free draw does not make
        // up the difference.
        GachaSceneTab rare = RareTab(9 * GachaSceneTab.GachaCashCost, true);
        Click(rare, "OnClickGo10Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");
        // A few frames give any request a chance to go out before the checks.
        Engine.Run(5);

        Assert.True(MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf);  // go to the crystal shop?
        // No CS_GACHA request was sent, and the free draw is still due, so nothing was spent.
        Assert.False(Got(MSG_COMMAND.CS_GACHA));
        Assert.True(GachaScenePanel.IsFreeGachaTime);
    }

    [Fact]
    public void ScoutWithoutEnoughCrystalsIsRefusedBeforeAnyRequest()
    {
        // One crystal short of a single draw, so the refusal has to come from the client itself.
        GachaSceneTab rare = RareTab(GachaSceneTab.GachaCashCost - 1, false);
        Click(rare, "OnClickGo1Btn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");             // the rare draw's warning
        Engine.Run(5);

        // The dialog's text is the localisation key itself, which identifies which prompt is
        // showing.
        Assert.Equal("ui_cashshop_chrono_shortage", MsgBoxManager.Instance.MsgBoxYN.m_DescLabel.text);   // go to the crystal shop?
        Assert.False(Got(MSG_COMMAND.CS_GACHA));
        // Cash is unchanged at cost minus one.
        Assert.Equal(GachaSceneTab.GachaCashCost - 1, PlayerAssetManager.Instance.Cash);
    }

    [Fact]
    public void FreeScoutCostsNothingAndStartsItsCoolTime()
    {
        // Zero crystals with the free draw due, so a successful draw can only be the free one.
        GachaSceneTab rare = RareTab(0, true);
        Click(rare, "OnClickGo1Btn");                                         // free: no warning

        Assert.True(Until(() => !m_Panel.gameObject.activeSelf));
        Assert.False(GachaScenePanel.IsFreeGachaTime);
        // The 60-second margin allows for the time that passes between the server stamping the
        // next free time and this check.
        Assert.True(GachaScenePanel.FreeGachaTime > DateTime.Now.AddSeconds(GachaScenePanel.FreeGachaTermSec - 60));
        Assert.Equal(0, PlayerAssetManager.Instance.Cash);
    }

    [Fact]
    public void ScouterManagersSkillFromTheManagementPageScoutsACard()
    {
        // Me.AddCard returns the added card, whose handle identifies it in the client's inventory
        // below.
        BasicCard card = Me.AddCard(50301);                                   // Characters row 50301: a scouter (CT) manager
        ProgressionAnswers.State(Me).SkillGacha = true;
        ShopAnswers.State(Me).GachaPool = new List<int> { 10201 };
        MenuMain main = EnterMainWithThumbnails();
        InvenCard chosen = Singleton<Inventory>.Instance.GetCard(card.iHandle);
        // The arrow is tapped only after the main background is no longer locked.
        Assert.True(Until(() => !main.background.GetComponent<MainBackground>().isLock));
        Click(main, "RightArrowClick");                                       // the management page
        Assert.True(Until(() => ManagementMain.Instance != null));
        ManagerSlotBehaviour scouter = ManagementMain.Instance.m_ScouterSlot;
        Click(scouter, "OnClickSlot");                                        // the selection's list, the card picked
        ManagementSelection sel = null;
        CardListUIContent row = null;
        // The wait requires an active selection panel and an active row whose CardInfo is the very
        // inventory object of the added card, not just a card with the same id.
        Assert.True(Until(() => (sel = UnityEngine.Object.FindObjectOfType<ManagementSelection>()) != null && sel.gameObject.activeInHierarchy
            && (row = sel.m_CardListUI.m_CardContentList.FirstOrDefault(r => r.gameObject.activeInHierarchy && r.CardInfo == chosen)) != null));
        // Two frames run before the row is clicked.
        Engine.Run(2);
        UICamera.Click(row.gameObject);
        Click(sel, "OnClickSelectBtn");
        // Completes once the CT main slot holds the chosen card, which shows the selection was
        // accepted.
        Assert.True(Until(() => Singleton<ManagementManager>.Instance.GetSlot(eChPosition.CT, eManagerType.MAIN).SlotCard == chosen));

        Click(scouter, "OnClickUseBtn");                                      // the slot's use button, then the box's yes
        Click(MsgBoxManager.Instance.MsgBoxUseManagerSkill, "OnClickYesBtn");
        // The skill's show plays in and out, then the scout scene takes the parked draw and shows it.
        SubScene_Gacha scout = null;
        // The skill's show adds time before the scouting scene appears, hence the 20-second limit.
        Assert.True(Until(() => (scout = UnityEngine.Object.FindObjectOfType<SubScene_Gacha>()) != null && !scout.m_GachaScenePanel.gameObject.activeSelf, 20));
        m_Panel = scout.m_GachaScenePanel;
        Assert.True(m_Panel.IsBySkill);
        Assert.True(m_Panel.m_PerformPage.gameObject.activeSelf);
        // HasMsg("GachaBySkill") is false, meaning the scouting scene has taken that parked
        // message.
        Assert.False(Singleton<MsgOverScenesManager>.Instance.HasMsg("GachaBySkill"));
        Assert.Equal(10201, Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle).ID);
        // Clears the CT main slot, because ManagementManager keeps its slots beyond this test.
        Singleton<ManagementManager>.Instance.SetSlot(eChPosition.CT, eManagerType.MAIN, 0);   // the slots outlive the test
    }

    [Fact]
    public void BuyingCrystalsWithRealMoneyFailsUnpaidAndGrantsNothing()
    {
        // Five crystals, so the later checks can show that nothing was granted.
        Me.Stone = 5;
        MenuMain main = EnterMain();
        PlayerAssetManager.Instance.AssetInfo.IsGuest = false;               // a bound account buys straight away
        Click(main.MainTopUserInfo.GetComponent<TopUserInfo>(), "BuyCashBtnClick");
        // The crystal page lists the server's price rows (SC_CashList) of the plain crystals.
        CashListItem[] rows = null;
        // Exactly two rows are expected, one for each plain-crystal price row in the reply.
        Assert.True(Until(() => (rows = main.ShopSubMenu.m_BuyCashPageGrid.GetComponentsInChildren<CashListItem>(true)).Length == 2));
        Click(rows[0], "OnClickBuyBtn");
        Click(ShopBox, "OnClickYesBtn");

        // The store answers unpaid: the transaction the server opened is dropped again.
        Assert.True(Until(() => Sent(MSG_COMMAND.CS_PURCHASE_TRANSACTION) == 2));
        // The extra frames let any late reply land before the unchanged balance is checked.
        Engine.Run(5);
        Assert.Equal(5, PlayerAssetManager.Instance.Cash);
        // The server's record still shows 5 crystals as well as the client's.
        Assert.Equal(5, Me.Stone);
    }

    /// <summary>A bound account (it buys straight away) taps the package's buy button; the store answers
    /// unpaid: the transaction the server opened is dropped again, the player's 5 crystals stay.</summary>
    void BuyUnpaid(Component buy, string handler)
    {
        PlayerAssetManager.Instance.AssetInfo.IsGuest = false;
        Click(buy, handler);
        // The same two-transaction signal as in the real-money test: one opened, one dropped.
        Assert.True(Until(() => Sent(MSG_COMMAND.CS_PURCHASE_TRANSACTION) == 2));
        Engine.Run(5);
        Assert.Equal(5, PlayerAssetManager.Instance.Cash);
    }

    /// <summary>The main menu's shop sub-menu, opened by its button.</summary>
    static ShopSubMenu Shop(MenuMain main)
    {
        // The button is tapped only while the menu is hidden. The assertion fails if the menu
        // still isn't showing afterwards.
        if (!main.ShopSubMenu.IsShow) Click(main, "ShopBtnClick");
        Assert.True(main.ShopSubMenu.IsShow);
        return main.ShopSubMenu;
    }

    [Fact]
    public void StaminaBoughtWithCrystalsRefillsIt()
    {
        // Stamina 1 leaves room for the refill to be visible.
        Me.Stone = 50;
        Me.Stamina = 1;
        MenuMain main = EnterMain();
        Click(Shop(main), "OnClickSTBtn");
        Click(ShopBox, "OnClickYesBtn");

        // The client's stamina must reach Me.MaxStamina, the server's maximum for this player.
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Stamina == Me.MaxStamina));
        Assert.Equal(50 - ShopAnswers.State(Me).ShopPrice, PlayerAssetManager.Instance.Cash);
        // A notice box confirms the purchase.
        Assert.True(Until(() => MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf));
    }

    [Fact]
    public void VipStoreSellsAChosenCardForItsCurrency()
    {
        // With 150 saved points, a balance of 50 afterwards means this item cost 100.
        ShopAnswers.State(Me).SavedPoint = 150;
        // Two purchases remain in category 1 this term, so one buy should leave 1.
        ShopAnswers.State(Me).VipRemain[1] = 2;
        MenuMain main = EnterMain();
        Click(main.MainTopUserInfo.GetComponent<TopUserInfo>(), "DimensionStoneBtnClick");
        Assert.True(Until(() => main.MsgBoxVipStore != null && main.MsgBoxVipStore.gameObject.activeInHierarchy));   // the vip_store sub-scene

        MsgBoxVipStore store = main.MsgBoxVipStore;
        // OnClickBuyBtn is called directly with the category index rather than through Click.
        store.OnClickBuyBtn(1);                                               // category 1's buy button (VipStoreItem): a "select" category
        Engine.Run(2);
        VipStoreSelectItem slot = store.m_MsgBoxSelectItem.m_Items[0];
        Assert.Equal(1, slot.Data.Key);                                       // the chooser lists the category's choices
        // The slot's GameObject is passed as the handler's argument.
        Click(store.m_MsgBoxSelectItem, "OnClickItem", slot.gameObject);
        Click(store.m_MsgBoxBuy, "OnClickYesBtn");

        Assert.True(Until(() => PlayerAssetManager.Instance.DimensionStone == 50));
        Assert.Equal(1, ShopAnswers.State(Me).VipRemain[1]);                 // one purchase left this term
        // The null-conditional keeps the wait going while the new card is not yet in the
        // inventory.
        Assert.True(Until(() => Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle)?.ID == 10302));   // Selects row 1: card 10302
    }

    [Fact]
    public void VipStoresChooserShowsNoChoiceForAnElementWithoutOne()
    {
        // Remaining stock is seeded so that category 1's chooser opens.
        ShopAnswers.State(Me).VipRemain[1] = 2;
        MenuMain main = EnterMain();
        Click(main.MainTopUserInfo.GetComponent<TopUserInfo>(), "DimensionStoneBtnClick");
        Assert.True(Until(() => main.MsgBoxVipStore != null && main.MsgBoxVipStore.gameObject.activeInHierarchy));
        main.MsgBoxVipStore.OnClickBuyBtn(1);
        Engine.Run(2);
        MsgBoxSelectItem chooser = main.MsgBoxVipStore.m_MsgBoxSelectItem;

        Click(chooser, "OnActivateFireFilterBtn", true);                     // the fire tab: Selects rows are all of element 0
        // Under the fire filter every slot's Data is null.
        Assert.All(chooser.m_Items, slot => Assert.Null(slot.Data));
        Click(chooser, "OnActivateAllFilterBtn", true);                      // and back to all of them
        // Switching back to all restores the first choice, key 1.
        Assert.Equal(1, chooser.m_Items[0].Data.Key);
    }

    [Fact]
    public void GoldBoughtWithCrystals()
    {
        // 50 crystals, so a balance of 30 afterwards means this gold row cost 20.
        Me.Stone = 50;
        MenuMain main = EnterMain();
        // The gold page opens after the server's date arrives, so the row is waited for below.
        Click(Shop(main), "OnClickGoldBtn");                                  // the page opens on the server's date (a gold sale?)
        GoldListItem row = null;
        // Rows are found by name, and SingleOrDefault fails on a duplicate. "CashListItem1" is the
        // second row, counting from zero.
        Assert.True(Until(() => (row = main.ShopSubMenu.m_BuyCashPageGrid.GetComponentsInChildren<GoldListItem>(true).SingleOrDefault(g => g.name == "CashListItem1")) != null));   // Golds row 2
        Click(row, "OnClickBuyBtn");
        Click(ShopBox, "OnClickYesBtn");

        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Gold == 2000));
        Assert.Equal(30, PlayerAssetManager.Instance.Cash);
        Assert.True(Until(() => MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf));
    }

    [Fact]
    public void SpiritInventoryAndFriendSlotsBoughtWithCrystals()
    {
        Me.Stone = 50;
        // Spirit 1 leaves room for the refill to be visible.
        Me.Spirit = 1;
        MenuMain main = EnterMain();
        Click(Shop(main), "OnClickLPBtn");
        Click(ShopBox, "OnClickYesBtn");
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Spirit == Me.MaxSpirit));

        // The inventory size before the purchase. A successful buy adds 3.
        ushort slots = PlayerAssetManager.Instance.AssetInfo.MaxInven;
        Click(Shop(main), "OnClickInvenBtn");                                 // the box closed the menu: opened again
        Click(ShopBox, "OnClickYesBtn");
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.MaxInven == slots + 3));

        ushort friends = Me.MaxFriend;
        Click(Shop(main), "OnClickFriendBtn");
        // The dialog's text is the localisation key itself, which identifies which prompt is
        // showing.
        Assert.Equal("ui_cashshop_friend_popup", ShopBox.m_DescLabel.text);
        Click(ShopBox, "OnClickYesBtn");
        // The client's maximum must equal the server's and exceed the earlier value, which proves
        // it grew.
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.MaxFriend == Me.MaxFriend && Me.MaxFriend > friends));
        // Three purchases at ShopPrice each. For example, with a price of 10 the balance would be
        // 50 - 30 = 20.
        Assert.Equal(50 - 3 * ShopAnswers.State(Me).ShopPrice, PlayerAssetManager.Instance.Cash);
    }

    [Fact]
    public void FriendSlotsWithTooFewCrystalsAreRefused()
    {
        // One crystal short of the price, so the refusal must leave the server's balance at
        // exactly that amount.
        Me.Stone = ShopAnswers.State(Me).ShopPrice - 1;
        ushort friends = Me.MaxFriend;
        MenuMain main = EnterMain();
        Click(Shop(main), "OnClickFriendBtn");
        Click(ShopBox, "OnClickYesBtn");

        Assert.True(Until(() => MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf));   // go to the crystal shop?
        Assert.Equal("ui_cashshop_chrono_shortage", MsgBoxManager.Instance.MsgBoxYN.m_DescLabel.text);
        // The friend limit is unchanged on both the client and the server.
        Assert.Equal(friends, PlayerAssetManager.Instance.AssetInfo.MaxFriend);
        Assert.Equal(friends, Me.MaxFriend);
        Assert.Equal(ShopAnswers.State(Me).ShopPrice - 1, Me.Stone);
    }

    [Fact]
    public void MatchPackBoughtWithCrystalsRefreshesTheMatchShop()
    {
        Me.Stone = 50;
        // The pack costs 20 crystals, and one purchase remains. A buy should bring cash from 50 to
        // 30 and the remaining count to 0.
        ShopAnswers.State(Me).MatchPacks.Add(new BasicMatchMakret { index = 1, match_id = 10102, count = 5, price_type = 2, price = 20, remain_count = 1 });
        MenuMain main = EnterMain();
        Click(Shop(main), "OnClickMatchBtn");
        // Waits for the list reply, which holds the one seeded pack.
        Assert.True(Until(() => main.ShopSubMenu.m_BuyCashPageGrid.GetComponentsInChildren<MatchShopListItem>(true).Length == 1));
        Click(main.ShopSubMenu.m_BuyCashPageGrid.GetComponentInChildren<MatchShopListItem>(true), "OnClickBuyBtn");
        Assert.True(ShopBox.gameObject.activeSelf);
        Click(ShopBox, "OnClickYesBtn");

        Assert.True(Until(() => PlayerAssetManager.Instance.Cash == 30));
        // Two requests have been sent: the first when the page opened, the second after the
        // purchase.
        Assert.True(Until(() => Sent(MSG_COMMAND.CS_SHOP_MATCH_LIST) == 2));  // the list is asked again
        Assert.True(MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf);
        Assert.Equal(0, ShopAnswers.State(Me).MatchPacks[0].remain_count);
    }

    /// <summary>The transfer market page of the given market, from the main menu's market button and its menu popup.</summary>
    static TransferMarketPanel Market(MenuMain main, string button)
    {
        Click(main, "TransferMarketBtnClick");
        Click(main.TransMarketPopup, button);
        // Returns only once slot 0 shows a card, which means the market's list reply has arrived.
        Assert.True(Until(() => main.TransferMarketPanel != null && main.TransferMarketPanel.gameObject.activeInHierarchy
            && main.TransferMarketPanel.m_Slots[0].CardInfo != null));
        return main.TransferMarketPanel;
    }

    [Fact]
    public void TransferMarketSellsAnOfferForGP()
    {
        // The server's offer list for slot 0 is seeded with row 1.
        ProgressionAnswers.State(Me).TransferIds[0] = 1;                      // Transfers row 1: card 10302
        Me.GP = 1000;
        TransferMarketPanel panel = Market(EnterMain(), "OnClickGoGpScout");
        Assert.Equal(10302, panel.m_Slots[0].CardInfo.ID);

        Click(panel.m_Slots[0], "OnClickBuyBtn");                             // the slot's buy, confirmed
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");
        // The GP balance falls by the server's TransferPrice.
        Assert.True(Until(() => PlayerAssetManager.Instance.GP == 1000 - ProgressionAnswers.State(Me).TransferPrice));
        Assert.True(Until(() => Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle)?.ID == 10302));
        // The slot empties once the offer is sold.
        Assert.True(Until(() => panel.m_Slots[0].CardInfo == null));          // the slot is empty now
        Assert.True(MsgBoxManager.Instance.CardInfoPopup.gameObject.activeSelf);   // the bought card shown
    }

    [Fact]
    public void EventScoutSellsItsCardForBossPointsWhileStockLasts()
    {
        // With 100 boss points and a price of 30, the balance after one buy should be 70. A stock
        // of 1 allows only that one buy.
        ProgressionAnswers.State(Me).BossPoint = 100;
        ProgressionAnswers.State(Me).EventScouts[0] = new BasicEventScout { card_id = 10302, price = 30, remain_count = 1 };
        MenuMain main = EnterMain();
        // The points are read from the server's reply before the market opens.
        Assert.True(Until(() => PlayerAssetManager.Instance.BossPoint == 100));
        TransferMarketPanel panel = Market(main, "OnClickGoEventScout");
        Click(panel.m_Slots[0], "OnClickEventBuyBtn");
        Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");
        Assert.True(Until(() => PlayerAssetManager.Instance.BossPoint == 70));
        Assert.True(Until(() => Singleton<Inventory>.Instance.GetCard(Me.Cards.Last().iHandle)?.ID == 10302));

        int cards = Me.Cards.Count;
        Click(panel.m_Slots[0], "OnClickEventBuyBtn");                        // sold out: nothing more
        // The confirmation may not appear once the stock is gone, so Yes is tapped only if the box
        // is showing.
        if (MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf) Click(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");
        // Twenty frames give any request time to complete. The balance of 70 and the card count
        // must both stay unchanged.
        Engine.Run(20);
        Assert.Equal(70, PlayerAssetManager.Instance.BossPoint);
        Assert.Equal(cards, Me.Cards.Count);
    }

    [Fact]
    public void SponsorScreensFreeCrystalButtonOpensTheOfferwallForTheHubUid()
    {
        MenuMain main = EnterMain();
        SingletonBehaviour<C2SOfferwallManager>.Instance.Init();              // as the login scene's sign-in does (LoginManager)
        Click(main, "SponsorBtnClick");
        Assert.True(Until(() => main.SponsorMissionObjectUI != null && main.SponsorMissionObjectUI.gameObject.activeInHierarchy));   // the sponsor sub-scene
        SponsorMissionPopup popup = main.SponsorMissionObjectUI.m_MissionPopup.GetComponent<SponsorMissionPopup>();

        var lines = new List<string>();
        // Collects every logged line while the button runs.
        Action<LogType, string> keep = (type, line) => lines.Add(line);
        Debug.Logged += keep;
        Click(popup, "FreeCrystalBtnClick");
        // Unsubscribing right after the click keeps later log lines out of the list and leaves no
        // handler attached to the static event.
        Debug.Logged -= keep;
        // Matches the line that names the hub's UID as the wall's user.
        Assert.Contains(lines, line => line.StartsWith("Offerwall: wall") && line.EndsWith(" for " + C2SHubManager.Instance.UID));
        // The callback's closing line, matched exactly as logged.
        Assert.Contains("onOfferwallCallback result : OFFERWALL_CLOSE -12", lines);
    }

    [Fact]
    public void DefaultPackagesAreTakenFromTheServer()
    {
        // Each array index is a package slot. A 0 means no package in that slot.
        ShopAnswers.State(Me).Packages = new[] { 12, 5, 7, 0 };
        ShopAnswers.State(Me).PackageRemainBuy = new[] { 1, 2, 3, 0 };
        EnterMain();                                                          // the price list at login, the packages from main's start

        CashPriceManager prices = Singleton<CashPriceManager>.Instance;
        // Waits for both the CS_DEFAULT_PACKAGE request and the reply's effect, because the reply
        // is handled in later frames.
        Assert.True(Until(() => Got(MSG_COMMAND.CS_DEFAULT_PACKAGE) && prices.BonusPackageID == 5));
        Assert.Equal(12, prices.OneYearPackageID);                           // id 12 first: the 1-year package
        Assert.Equal(7, prices.MonthlyPackageID);                            // and the monthly moves to index 2
        // The remaining count comes from the same index as the monthly id, index 2, which holds 3.
        Assert.Equal(3, prices.MonthlyPackageRemainCnt);
        // The 60-second margin allows for time passing between the server's reply and this check.
        Assert.True(prices.BonusPackageEndTime > DateTime.Now.AddSeconds(ShopAnswers.State(Me).PackageSec - 60));
    }

    [Fact]
    public void BeginnerPackageShowsItsPriceAndFailsUnpaid()
    {
        Me.Stone = 5;
        MenuMain main = EnterMain();
        Click(main, "OnClickBeginnerPackage");
        MsgBoxYN_BuyBeginnerPackage box = MsgBoxManager.Instance.MsgBoxBuyBeginnerPackage;
        Assert.True(Until(() => box.gameObject.activeSelf));
        // The button's label must be the localised price text of the package's crystal row.
        Assert.Equal(DBManager.Instance.GetText("price_4"), box.m_YBtnLabel.text);   // crystals row 4, priced by the server's list

        BuyUnpaid(box, "OnClickYesBtn");
        // Gold stays 0 because the failed purchase granted nothing.
        Assert.Equal(0, PlayerAssetManager.Instance.AssetInfo.Gold);
    }

    [Fact]
    public void APackageOnSaleIsOfferedAtTheLobbysStartAndFailsUnpaid()
    {
        Me.Stone = 5;
        // Only the first slot is filled, so the lobby's start offers the monthly package.
        ShopAnswers.State(Me).Packages = new[] { 10, 0, 0, 0 };             // the monthly package: packages row 10, crystals row 5
        ShopAnswers.State(Me).PackageRemainBuy = new[] { 1, 0, 0, 0 };
        MenuMain main = EnterMain();

        // The box is created only after the package reply, so its existence is waited for too.
        Assert.True(Until(() => main.MsgBoxMonthlyPackage != null && main.MsgBoxMonthlyPackage.gameObject.activeSelf));   // its sub-scene
        MsgBoxMonthlyPackage box = main.MsgBoxMonthlyPackage;
        // The label must be the localised price of crystal row 5.
        Assert.Equal(DBManager.Instance.GetText("price_5"), box.m_Item.m_PriceLabel.text);
        BuyUnpaid(box.m_Item, "OnClickBuyBtn");
    }

    [Fact]
    public void TheLobbysPackageNoticeOpensTheBonusPackageWithItsItems()
    {
        Me.Stone = 5;
        // Only the second slot is filled, which makes this the bonus package.
        ShopAnswers.State(Me).Packages = new[] { 0, 1, 0, 0 };              // the bonus package: packages row 1, crystals rows 1 and 2
        ShopAnswers.State(Me).PackageRemainBuy = new[] { 0, 1, 0, 0 };
        MenuMain main = EnterMain();
        Assert.True(Until(() => main.MsgBoxBonusPackage != null && main.MsgBoxBonusPackage.gameObject.activeSelf));   // offered at the lobby's start
        // Closing the offer should leave the lobby's package notice showing the bonus package.
        Click(main.MsgBoxBonusPackage, "OnClickCloseBtn");
        Assert.True(Until(() => main.MsgBoxBonusPackage == null && main.PackageNotice.m_TwBonusPack.gameObject.activeInHierarchy));

        Click(main.PackageNotice, "OnClickBtn");                             // the notice, showing the bonus package
        Assert.True(Until(() => main.MsgBoxBonusPackage != null && main.MsgBoxBonusPackage.gameObject.activeSelf));
        MsgBoxBonusPackage box = main.MsgBoxBonusPackage;
        // The remaining-purchase label shows PackageRemainBuy[1], which is 1.
        Assert.Equal("1", box.m_RemainCntLabel.text);
        // Only the entries that have an item are compared, and their ids must be 1 and 2 in order.
        Assert.Equal(new ushort[] { 1, 2 }, box.m_PackageItemList.Where(i => i.ItemInfo != null).Select(i => i.ItemInfo.id));
        Assert.Equal(DBManager.Instance.GetText("price_2"), box.m_PackageItemList[1].m_PriceLabel.text);
        BuyUnpaid(box.m_PackageItemList[1], "OnClickBuyBtn");
    }

    [Fact]
    public void AfterAMatchTheLobbyOffersItsPackageWhichFailsUnpaid()
    {
        Me.Stone = 5;
        // The package the server names in its reply to CS_MatchPackage.
        ShopAnswers.State(Me).MatchPackage = 2;                              // packages row 2: one item, crystals row 3
        MenuMain main = EnterMain();
        // MenuMain's lobby start after a match of this type asks which package to offer:
        NetworkManager.Instance.ReqSendMsg(new CS_MatchPackage { match_type = 1 });

        Assert.True(Until(() => main.MsgBoxDailyPackage != null && main.MsgBoxDailyPackage.gameObject.activeSelf));
        MsgBoxDailyPackage box = main.MsgBoxDailyPackage;
        // A single-item package uses the singular row.
        Assert.Equal(DBManager.Instance.GetText("price_3"), box.m_SingularItem.m_PriceLabel.text);
        BuyUnpaid(box.m_SingularItem, "OnClickBuyBtn");
    }

    [Fact]
    public void AnAfterMatchPackageOfSeveralItemsListsThemInItsRow()
    {
        // A package with two items, so the box should use its plural layout.
        ShopAnswers.State(Me).MatchPackage = 1;                              // packages row 1: crystals rows 1 and 2
        MenuMain main = EnterMain();
        NetworkManager.Instance.ReqSendMsg(new CS_MatchPackage { match_type = 1 });

        Assert.True(Until(() => main.MsgBoxDailyPackage != null && main.MsgBoxDailyPackage.gameObject.activeSelf));
        MsgBoxDailyPackage box = main.MsgBoxDailyPackage;
        Assert.True(box.m_PluralObj.activeSelf);
        // Only the active rows are compared, and their ids must be 1 and 2 in order.
        Assert.Equal(new ushort[] { 1, 2 }, box.m_PluralItemList.Where(i => i.gameObject.activeSelf).Select(i => i.ItemInfo.id));
    }
}
