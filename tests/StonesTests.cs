using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The spirit stone jobs as a player runs them (CardsFixture): the card sub-menu's stone button and
/// the stone screen, the card info popup's stone slots, the collection's stone page; then the rules they rest on.</summary>
public class StonesTests : CardsFixture
{
    /// <summary>A stone in the player's record, before login.</summary>
    long Stone(int id, byte lv = 1)
    {
        return Me.AddItem(id, lv).sid;
    }

    /// <summary>
    /// Null once the inventory no longer holds the stone, as the combine and sell tests expect.
    /// </summary>
    static SpiritStone Stone(long sid) { return Singleton<SpiritStoneInventory>.Instance.GetSpiritStone(sid); }

    /// <summary>Into the main menu (tutorial done), then the card button and the sub-menu's stone button; the list loaded.</summary>
    SpiritStoneManageMain StoneScreen()
    {
        MenuMain main = Main();
        Call(main, "OnClickCardManage");
        Call(main.CardManageSubMenu, "SpiritStoneBtnClick");
        SpiritStoneManageMain screen = MsgBoxManager.Instance.SpiritStoneMain;
        Assert.True(screen.gameObject.activeInHierarchy);
        // The inventory fills from the server's item list. Taps only find rows once both the
        // inventory and the list are ready.
        Assert.True(Until(() => Singleton<SpiritStoneInventory>.Instance.IsInit && screen.m_SpiritStoneListUI.IsLoaded));
        Engine.Frame();
        return screen;
    }

    /// <summary>The stone screen's enchant tab, with the stone tapped in its list.</summary>
    SSEnchantPopupUI EnchantPopup(long sid)
    {
        SpiritStoneManageMain screen = StoneScreen();
        Tap(Listed(screen, sid));
        return screen.m_EnchantTab.GetComponent<SSEnchantTab>().m_SSEnchantPopupUI;
    }

    static SpiritStoneListUIContent Listed(SpiritStoneManageMain screen, long sid)
    {
        // First throws when no row shows the stone. Rows without a stone are passed over.
        return screen.m_SpiritStoneListUI.m_StoneContentList.First(c => c.StoneInfo != null && c.StoneInfo.Handle == sid);
    }

    /// <summary>
    /// Confirms the yes/no box that combine, sell and equip raise before going ahead.
    /// </summary>
    static void Yes() { Call(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn"); }

    [Fact]
    public void TappedStoneOpensItsPopupWhoseLockTheServerKeeps()
    {
        long a = Stone(1), b = Stone(2, 3);
        SSEnchantPopupUI popup = EnchantPopup(a);
        Assert.True(Got(MSG_COMMAND.CS_ITEM_LIST));
        // The second stone keeps the level 3 it was given in the record.
        Assert.Equal(3, Stone(b).Lv);
        Assert.True(popup.IsOpened);
        Call(popup, "OnClickFavoriteBtn");
        Assert.True(Until(() => Stone(a).Favorite));
        // The lock must reach the server's record as well as the client's stone. Items[0] is stone
        // a because it was added first.
        Assert.Equal(1, Me.Items[0].favorite);
    }

    [Fact]
    public void EnchantRaisesTheStonesLevel()
    {
        long sid = Stone(1);
        SSEnchantPopupUI popup = EnchantPopup(sid);
        Call(popup, "OnClickEnchantBtn");
        Assert.True(Until(() => Stone(sid).Lv == 2 && Me.Items[0].level == 2));
    }

    [Fact]
    public void DefiniteEnchantTakesItsMaterialCardAndRaisesTheStone()
    {
        long sid = Stone(1), mat = Card(10901);
        SSEnchantPopupUI popup = EnchantPopup(sid);
        Call(popup, "OnClickDefEnchantPopupBtn");                  // the definite enchant's panel: one 10901 for level 1
        Assert.True(popup.m_DefPopupObj.activeSelf);
        Assert.True(popup.m_DefEnchantBtn.isEnabled);
        Call(popup, "OnClickDefEnchantBtn");
        // The material card must leave both the client's inventory and the server's record.
        Assert.True(Until(() => Stone(sid).Lv == 2 && Inven(mat) == null && Me.Cards.Count == 0));
    }

    [Fact]
    public void DefiniteEnchantWithoutItsMaterialCannotBeStarted()
    {
        long sid = Stone(1);
        SSEnchantPopupUI popup = EnchantPopup(sid);
        Call(popup, "OnClickDefEnchantPopupBtn");
        // The record holds no 10901 card, so the button stays disabled.
        Assert.False(popup.m_DefEnchantBtn.isEnabled);
    }

    [Fact]
    public void CombineReplacesFiveStonesWithANewOneAndTakesNoSixth()
    {
        // Six stones of one id: five fill the combine, and the sixth tests the limit.
        long[] sids = { Stone(1), Stone(1), Stone(1), Stone(1), Stone(1), Stone(1) };
        SpiritStoneManageMain screen = StoneScreen();
        Tap(screen.m_CombineRadioBtn);
        Assert.True(Until(() => screen.m_CombineTab.gameObject.activeInHierarchy));
        SSCombineTab tab = screen.m_CombineTab.GetComponent<SSCombineTab>();
        foreach (long sid in sids.Take(4)) Tap(Listed(screen, sid));
        Assert.False(tab.m_CombineBtn.isEnabled);                  // four of five: not yet
        Tap(Listed(screen, sids[4]));
        Assert.True(tab.m_CombineBtn.isEnabled);
        Tap(Listed(screen, sids[5]));                              // a sixth: no room
        Assert.Equal(0, Stone(sids[5]).SSListRenderData.SelectNum);
        Call(tab, "OnClickCombineBtn");
        Yes();
        // Five stones are taken and one is made, so the untouched sixth and the new stone leave
        // two.
        Assert.True(Until(() => Singleton<SpiritStoneInventory>.Instance.SpiritStones.Count == 2 && Me.Items.Count == 2));
        Assert.Null(Stone(sids[0]));
    }

    [Fact]
    public void SoldStonesLeaveAndTheirPriceIsPaid()
    {
        long a = Stone(1), b = Stone(2);
        SpiritStoneManageMain screen = StoneScreen();
        Tap(screen.m_SellRadioBtn);
        Assert.True(Until(() => screen.m_SellTab.gameObject.activeInHierarchy));
        SSSellTab tab = screen.m_SellTab.GetComponent<SSSellTab>();
        Tap(Listed(screen, a));
        Tap(Listed(screen, b));
        Call(tab, "OnClickSellBtn");
        Yes();
        Assert.True(Until(() => Stone(a) == null && Stone(b) == null));
        // The two stones sell for 400 gold in all, and client and server must agree on it.
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 400 && Me.Gold == 400));
    }

    [Fact]
    public void LockedStoneCannotBePutUpForSale()
    {
        long a = Stone(1), b = Stone(2);
        // The lock is set in the record before login, so stone a arrives already locked.
        BasicItem locked = Me.Items[0];
        locked.favorite = 1;
        Me.Items[0] = locked;
        SpiritStoneManageMain screen = StoneScreen();
        Tap(screen.m_SellRadioBtn);
        Assert.True(Until(() => screen.m_SellTab.gameObject.activeInHierarchy));
        Tap(Listed(screen, a));
        Tap(Listed(screen, b));
        // Only b reaches the sell list, since tapping the locked a adds nothing.
        Assert.Equal(new[] { b }, screen.m_SellTab.GetComponent<SSSellTab>().m_ContentList.Where(c => c.StoneInfo != null).Select(c => c.StoneInfo.Handle));
    }

    [Fact]
    public void StoneChosenForACardsSlotIsEquippedThere()
    {
        long card = Card(10405), sid = Stone(1);                   // a card of a second element: one stone slot
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup info = LongPress(Listed(cm, card));
        Tap(info.m_SpiritStoneRadioBtn);                             // the stone page
        Call(info.m_SpiritStoneSlotList[0], "OnClickSlot");         // the empty first slot: the stone screen to equip it
        SpiritStoneManageMain screen = MsgBoxManager.Instance.SpiritStoneMain;
        Assert.True(Until(() => screen.gameObject.activeInHierarchy && screen.m_SpiritStoneListUI.IsLoaded));
        SSEnchantPopupUI popup = screen.m_EnchantTab.GetComponent<SSEnchantTab>().m_SSEnchantPopupUI;
        Tap(Listed(screen, sid));
        Call(popup, "OnClickEquipBtn");
        Yes();
        // The stone must be equipped both on the client card's first slot and in the record's
        // first item handle.
        Assert.True(Until(() => Inven(card).GetSpiritStone(0) == Stone(sid)));
        Assert.Equal(sid, Me.Cards[0].iItemHandle[0]);
    }

    [Fact]
    public void CollectionsStonePageShowsTheTablesStonesAndOpensHowARareOneIsMade()
    {
        MenuMain main = Main();
        Call(main, "CollectionBtnClick");
        Assert.True(Until(() => main.CollectionPanel != null && main.CollectionPanel.gameObject.activeInHierarchy));
        CollectionPanel panel = main.CollectionPanel;
        Tap(panel.m_SpiritStoneRadioBtn);
        ItemColInfo rare = panel.m_ItemGridRare.GetComponentsInChildren<ItemColInfo>().First();
        // The first rare cell shows the first collection row's rare stone.
        Assert.Equal(DBManager.Instance.ItemCollections[0].It_Col_Line_rr1, rare.ItemInfo.It_ID);
        Call(rare, "OnClickItemCollection");
        StoneCollectionPopupBehaviour popup = panel.m_StoneCollectionPopup;
        // A rare stone opens the rare box and keeps the common box hidden.
        Assert.True(popup.gameObject.activeSelf && popup.m_RareBox.activeSelf && !popup.m_CommonBox.activeSelf);
        Assert.Equal(3, popup.m_RareUnique.StoneInfo.ID);          // the unique stone it evolves into
    }

    // ---- the rules the jobs rest on

    [Fact]
    public void StoneSkillFollowsTheEnchantLevelAndOptionsTheirOwnValue()
    {
        SpiritStone stone = new SpiritStone(0, 1, 3);
        Assert.Equal(3, stone.ItemSkillLevels[0].Level);
        // Level 16 plus one gives 17. Option slots with id 0 hold no option, so the 9 in the
        // second value is ignored.
        stone.SetData(new BasicItem { id = 1, level = 16, option_id = new[] { 1, 0, 0, 0, 0 }, option_value = new[] { 4, 9, 0, 0, 0 } });
        Assert.Equal(17, stone.ItemSkillLevels[0].Level);            // the last level gives one skill level more
        SkillLevel opt = stone.ItemOptSkillLevels.Single();            // an empty option counts for nothing
        // Option id 1 leads to skill key 201, and the option's value 4 becomes its level.
        Assert.Equal(4, opt.Level);
        Assert.Equal(201, opt.SkillData.Key);
    }
}
