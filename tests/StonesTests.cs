using SQ;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The spirit stone jobs against the server stand-in (the world of CardsWorld).</summary>
public class StonesTests : CardsWorld
{
    /// <summary>A stone in the player's record, before login.</summary>
    long Stone(int id, byte lv = 1)
    {
        return Me.AddItem(id, lv).sid;
    }

    static SpiritStone Inven(long sid) { return Singleton<SpiritStoneInventory>.Instance.GetSpiritStone(sid); }

    /// <summary>The stone popup (SSEnchantPopupUI) opened on a stone, for a card's slot when a card is given.</summary>
    SSEnchantPopupUI Popup(SpiritStone stone, InvenCard card = null)
    {
        Scene<MsgBoxManager>();
        SSEnchantPopupUI popup = Scene<SSEnchantPopupUI>();
        popup.gameObject.AddComponent<BoxCollider>();      // the popup's screen cover
        popup.m_StoneContent.m_RarityElementObj = null;    // its stone card has no rarity row
        popup.Open(stone, s => { }, true, card, card == null ? (int?)null : 0, true);
        return popup;
    }

    /// <summary>A stone card of a tab's list (its prefab without the rarity row).</summary>
    static SpiritStoneBehaviour StoneCard(long sid)
    {
        SpiritStoneBehaviour card = Scene<SpiritStoneBehaviour>();
        card.m_RarityElementObj = null;
        card.StoneInfo = sid == 0 ? null : Inven(sid);
        return card;
    }

    [Fact]
    public void OpeningTheStonePopupFetchesTheStoneList()
    {
        long a = Stone(1), b = Stone(2, 3);
        LogIn();
        Singleton<SpiritStoneInventory>.Instance.IsInit = false;
        Popup(new SpiritStone(0, 1));
        Assert.True(Until(() => Singleton<SpiritStoneInventory>.Instance.IsInit));
        Assert.Contains(MSG_COMMAND.CS_ITEM_LIST, m_Server.Received);
        Assert.Equal(3, Inven(b).Lv);
        Assert.NotNull(Inven(a));
    }

    [Fact]
    public void EquipPutsTheStoneInTheCardsSlot()
    {
        long card = Card(10101), sid = Stone(1);
        LogIn();
        SSEnchantPopupUI popup = Popup(Inven(sid), CardsWorld.Inven(card));
        Call(popup, "EquipStone");
        Assert.True(Until(() => CardsWorld.Inven(card).GetSpiritStone(0) == Inven(sid)));
        Assert.Equal(sid, Me.Cards[0].iItemHandle[0]);
    }

    [Fact]
    public void LockIsKeptByTheServerAndFlipsTheStone()
    {
        long sid = Stone(1);
        LogIn();
        SSEnchantPopupUI popup = Popup(Inven(sid));
        Call(popup, "OnClickFavoriteBtn");
        Assert.True(Until(() => Inven(sid).Favorite));
        Assert.Equal(1, Me.Items[0].favorite);
    }

    [Fact]
    public void EnchantRaisesTheStonesLevel()
    {
        long sid = Stone(1);
        LogIn();
        SSEnchantPopupUI popup = Popup(Inven(sid));
        Call(popup, "OnClickEnchantBtn");
        Assert.True(Until(() => Inven(sid).Lv == 2));
        Assert.True(Got(MSG_COMMAND.CS_ITEM_ENCHANT));
    }

    [Fact]
    public void CombineReplacesTheStonesWithANewOne()
    {
        long main = Stone(1);
        long[] mats = { Stone(1), Stone(1), Stone(1), Stone(1) };
        LogIn();
        SSCombineTab tab = Scene<SSCombineTab>();
        Set(tab, "m_PerformStone", Inven(main));
        tab.m_ContentList = mats.Select(StoneCard).ToList();
        Call(tab, "ConfirmCombine");     // the Yes of the combine box (OnClickCombineBtn)
        Assert.True(Until(() => Singleton<SpiritStoneInventory>.Instance.SpiritStones.Count == 1));
        Assert.Null(Inven(main));
        Assert.Equal(1, Singleton<SpiritStoneInventory>.Instance.SpiritStones.Values.Single().ID);
    }

    [Fact]
    public void SoldStonesLeaveAndTheirPriceIsPaid()
    {
        long a = Stone(1), b = Stone(2);
        LogIn();
        SSSellTab tab = Scene<SSSellTab>();
        tab.m_ContentList = new[] { a, b }.Select(StoneCard).ToList();
        Call(tab, "ConfirmSell");       // the Yes of the sell box (OnClickSellBtn)
        Assert.True(Until(() => Inven(a) == null && Inven(b) == null));
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 400));
    }

    [Fact]
    public void EvolutionTurnsTheSlotsStoneIntoItsEvolvedForm()
    {
        long card = Card(10101), sid = Stone(2);
        BasicCard c = Me.Cards[0];
        c.iItemHandle[0] = sid;
        LogIn();
        SpiritStonePopup popup = Scene<SpiritStonePopup>();
        CardInfoPopup info = Scene<CardInfoPopup>();
        Set(info, "m_Card", CardsWorld.Inven(card));
        SpiritStoneSlotBehaviour slot = Scene<SpiritStoneSlotBehaviour>();
        slot.m_Parent = info;
        Set(popup, "m_Caller", slot);
        Call(popup, "OnConfirmEvolution");     // the Yes of the evolution box (OnClickEvolutionBtn)
        Assert.True(Until(() => Inven(sid).ID == 3));
        Assert.Equal(1, Inven(sid).Lv);
    }

    [Fact]
    public void CollectionShowsTheTablesStonesAndOpensHowARareOneIsMade()
    {
        ItemCollection row = DBManager.Instance.ItemCollections[0];
        StoneCollectionPopupBehaviour popup = Scene<StoneCollectionPopupBehaviour>();
        popup.m_RareStones = new List<SpiritStoneBehaviour> { StoneCard(0) };
        popup.m_RareTop.m_RarityElementObj = popup.m_RareUnique.m_RarityElementObj = null;
        ItemCollectionSet set = Scene<ItemCollectionSet>();
        set.m_ItemColInfos = new[] { Scene<ItemColInfo>() };
        set.m_ItemColInfos[0].m_SpiritStone.m_RarityElementObj = null;
        set.SetData(new[] { row.It_Col_Line_rr1 }, item => popup.Open(item, new List<SpiritStone> { new SpiritStone(0, item.It_ID) }));
        Assert.Equal(2, set.m_ItemColInfos[0].m_SpiritStone.StoneInfo.ID);
        Call(set.m_ItemColInfos[0], "OnClickItemCollection");
        Assert.True(popup.m_RareBox.activeSelf && !popup.m_CommonBox.activeSelf);
        Assert.Equal(3, popup.m_RareUnique.StoneInfo.ID);          // the unique stone it evolves into
    }

    // ---- the rules the jobs rest on

    [Fact]
    public void StoneSkillFollowsTheEnchantLevelAndOptionsTheirOwnValue()
    {
        SpiritStone stone = new SpiritStone(0, 1, 3);
        Assert.Equal(3, stone.ItemSkillLevels[0].Level);
        stone.SetData(new BasicItem { id = 1, level = 16, option_id = new[] { 1, 0, 0, 0, 0 }, option_value = new[] { 4, 9, 0, 0, 0 } });
        Assert.Equal(17, stone.ItemSkillLevels[0].Level);            // the last level gives one skill level more
        SkillLevel opt = stone.ItemOptSkillLevels.Single();            // an empty option counts for nothing
        Assert.Equal(4, opt.Level);
        Assert.Equal(201, opt.SkillData.Key);
    }

    [Fact]
    public void CombineTakesFiveStonesAndNoMore()
    {
        long[] sids = { Stone(1), Stone(1), Stone(1), Stone(1), Stone(1), Stone(1) };
        LogIn();
        SSCombineTab tab = Scene<SSCombineTab>();
        tab.m_FirstSelected.m_RarityElementObj = null;
        tab.m_ContentList = Enumerable.Range(0, 4).Select(i => StoneCard(0)).ToList();
        var picks = sids.Select(s => { var c = Scene<SpiritStoneListUIContent>(); c.m_SpiritStoneBehaviour.m_RarityElementObj = null; c.StoneInfo = Inven(s); return c; }).ToList();
        foreach (var pick in picks.Take(4)) Call(tab, "OnClickListContent", pick);
        Assert.False(tab.m_CombineBtn.isEnabled);
        Call(tab, "OnClickListContent", picks[4]);
        Assert.True(tab.m_CombineBtn.isEnabled);
        Call(tab, "OnClickListContent", picks[5]);
        Assert.Equal(0, Inven(sids[5]).SSListRenderData.SelectNum);
    }
}
