using SQ;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The card management and spirit stone jobs against the game server's stand-in on loopback: the
/// game data from Resources/DB, a logged-in player whose record holds the cards and stones, and the
/// tab or popup the button sits on (a scene object; its prefab's parts are placeholders).
/// </summary>
public class CardsWorld : IDisposable
{
    protected readonly GameServer m_Server = new GameServer { Verbose = false };

    public CardsWorld()
    {
        Engine.Reset();
        // A manager that a torn-down object of an earlier test asked for while it went (OnDisable)
        // outlives the reset outside the scene, never started: it goes, so that a new one starts.
        UnityEngine.Object.DestroyImmediate(NetworkManager.Instance.gameObject);
        Scenes.Reset();
        PlayerPrefs.DeleteAll();
        // The sound manager of the program's first scene (InitManager); its back-key manager is left
        // out: with it a later test's NetworkManager no longer starts before the login.
        new GameObject("CSoundManager").AddComponent<CSoundManager>();
        DBManager.Instance.AllLoadResourceXml(() => { });
        Singleton<Inventory>.Instance.Clear();
        Singleton<SpiritStoneInventory>.Instance.Clear();
        Listen(m_Server);
        GuestOfTheLocalServer();
        Me.Flags["tutorial"] = "done";
        Assert.NotNull(NetworkManager.Instance);
        Assert.NotNull(DRATADEXPushManager.Instance);
        Engine.Frame();
    }

    public void Dispose()
    {
        m_Server.Stop();
        NetworkManager.Instance.Initialize();
        ChatNetworkManager.Instance.Initialize();
        // The scene's objects close while the managers they call on their way out still stand:
        // what an OnDisable asked for during Engine.Reset would outlive the reset, outside the scene.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t != null && t.parent == null) t.gameObject.SetActive(false);
        Engine.Reset();
    }

    protected PlayerRecord Me { get { return m_Server.GetPlayer(C2SHubManager.Instance.GuestUID); } }

    protected bool Got(MSG_COMMAND cmd) { lock (m_Server.Received) return m_Server.Received.Contains(cmd); }

    /// <summary>A card in the player's record (as the server holds it), before login.</summary>
    protected long Card(int id, ushort lv = 1, int exp = 0)
    {
        BasicCard c = Me.AddCard(id, lv);
        c.iSkillLv = 1;
        c.iExp = exp;
        Me.Cards[Me.Cards.Count - 1] = c;
        return c.iHandle;
    }

    protected void LogIn()
    {
        Engine.Frame();                                  // the scene's objects have started
        NetworkManager.Instance.IsActivated = true;     // as the login scene (online) sets it
        NetworkManager.Instance.InitByName(string.Empty);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_SPONSOR_LIST)));
    }

    protected static InvenCard Inven(long handle) { return Singleton<Inventory>.Instance.GetCard(handle); }

    protected static T Scene<T>() where T : Component
    {
        T c = (T)Scenes.Create(typeof(T));
        Engine.Frame();
        return c;
    }

    protected static object Call(object target, string method, object arg = null)
    {
        object r = Engine.Call(target, method, arg, out bool found);
        Assert.True(found, method);
        return r;
    }

    protected static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A list slot of a tab (CardListUIContentCopy) holding the card, as the prefab's slots do.</summary>
    protected static CardListUIContentCopy Slot(InvenCard card)
    {
        CardListUIContentCopy slot = (CardListUIContentCopy)Scenes.Create(typeof(CardListUIContentCopy));
        if (card != null) slot.CardInfo = card;
        return slot;
    }
}

public class CardsTests : CardsWorld
{
    [Fact]
    public void AutoDeployedTeamIsSavedOnTheServerAndComesBack()
    {
        long a = Card(10101), b = Card(10401), c = Card(10501), g = Card(10601);
        LogIn();
        TeamFormationManager teams = Singleton<TeamFormationManager>.Instance;
        teams.CurTeamFormation.AutoDeploy();
        teams.Save();
        int cur = teams.CurTeamIdx - 1;
        Assert.True(Until(() => Me.Teams[cur].iCardHandle.Contains(a) && Me.Teams[cur].iCardHandle.Contains(g)));
        Assert.Equal(teams.CurTeamFormation.AceHandle, Me.Teams[cur].iCardHandle[Me.Teams[cur].iAceIndex]);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_UPDATE_TEAM)) && teams.CurTeamFormation.HasCard(Inven(g)));
    }

    [Fact]
    public void EnchantTakesTheMaterialsAndTheBaseCardGetsTheirExp()
    {
        long baseCard = Card(10101), mat = Card(10201, 3, 40);
        LogIn();
        EnchantTap tap = Scene<EnchantTap>();
        tap.m_BaseContent.CardInfo = Inven(baseCard);
        tap.m_MatContentList = new List<CardListUIContentCopy> { Slot(Inven(mat)) };
        Set(tap, "m_CurIdx", 1);
        Set(tap, "m_CurStep", Enum.Parse(typeof(EnchantTap).GetNestedType("eEnchantStep", BindingFlags.NonPublic | BindingFlags.Public), "MAT_SELECT"));
        Call(tap, "OnClickEnchantBtn");
        Assert.True(Until(() => Inven(mat) == null && Inven(baseCard).Exp == 40));
        Assert.Same(Inven(baseCard), tap.m_BaseContent.CardInfo);
    }

    [Fact]
    public void UpgradeRaisesTheBaseCardsUpgradeCountAndTakesTheMaterial()
    {
        long baseCard = Card(10101, 30), mat = Card(10101);
        LogIn();
        UpgradeTap tap = Scene<UpgradeTap>();
        tap.m_BaseContent.CardInfo = Inven(baseCard);
        tap.m_MatContentList = new List<CardListUIContentCopy> { Slot(Inven(mat)) };
        Call(tap, "OnClickUpgradeBtn");
        Assert.True(Until(() => Inven(mat) == null && Inven(baseCard).UpgradedValueCnt == 1));
        Assert.Equal(1, Inven(baseCard).Lv);
    }

    [Fact]
    public void EvolutionTurnsTheCardIntoItsResultAndPaysTheCost()
    {
        Me.Gold = 5000;
        long card = Card(10301), mat = Card(10302);
        LogIn();
        EvolutionPopupBehaviour popup = Scene<EvolutionPopupBehaviour>();
        Assert.True(popup.Open(Inven(card), new List<InvenCard> { Inven(mat) }, new List<bool> { true, true, true, true, true }, false));
        Assert.Equal(10311, ((InvenCard)popup.GetType().GetField("m_AfterCard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popup)).ID);
        Call(popup, "OnClickConfirmBtn");
        Assert.True(Until(() => Inven(card).ID == 10311 && Inven(mat) == null));
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 4000));
    }

    [Fact]
    public void SoldCardsLeaveAndTheirPriceIsPaid()
    {
        long a = Card(10401), b = Card(10402);
        LogIn();
        SellTap tap = Scene<SellTap>();
        tap.m_ContentList = new List<CardListUIContentCopy> { Slot(Inven(a)), Slot(Inven(b)), Slot(null) };
        Call(tap, "OnClickSellBtn");
        Assert.True(Until(() => Inven(a) == null && Inven(b) == null));
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 200));
    }

    [Fact]
    public void LockFromTheCardInfoPopupIsKeptByTheServerAndFlipsTheCard()
    {
        long a = Card(10101);
        LogIn();
        CardInfoPopup popup = Scene<CardInfoPopup>();
        Set(popup, "m_Card", Inven(a));
        Call(popup, "OnClickFavoriteBtn");
        Assert.True(Until(() => Inven(a).Favorite == 1));
        Assert.Equal(1, Me.Cards[0].iFavorite);
    }

    [Fact]
    public void SpecializationResetIsSentForTheCard()
    {
        long a = Card(10101);
        LogIn();
        SpecializePopupBehaviour popup = Scene<SpecializePopupBehaviour>();
        popup.Open(Inven(a));
        Call(popup, "OnConfirmReset");
        Assert.True(Until(() => Me.Cards[0].iPassiveLv[0] == 1));
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void ChainMissionStartsFromTheChainPopupAfterItsCollectionArrives()
    {
        Card(10301); Card(10302);
        LogIn();
        CardInfoPopup info = Scene<CardInfoPopup>();
        ChainItem item = Scene<ChainItem>();
        item.SetData(DBManager.Instance.GetCharacter(10301), 1, false, true);
        CharChainPopupBehaviour popup = info.m_CharChainPopup;
        // The main character's slot of the prefab: its effect and its picture.
        new GameObject("Eff").transform.parent = popup.m_MainCharObj.transform;
        new GameObject("CharImg").AddComponent<UISprite>().transform.parent = popup.m_MainCharObj.transform;
        popup.Open(item);
        Assert.True(Until(() => popup.IsCompletedCollection));     // the server found the chain's card
        Call(popup, "OnClickStartBtn");
        Assert.True(Until(() => Singleton<CharChainManager>.Instance.CurChainCharBaseID == 10301));
        Assert.Equal(1, Singleton<CharChainManager>.Instance.CurChainPosition);
    }

    // ---- the rules the jobs rest on

    [Fact]
    public void StatsGrowWithLevelAndWithEvolution()
    {
        InvenCard lv1 = new InvenCard(0, 10301, 1), lv10 = new InvenCard(0, 10301, 10), evolved = new InvenCard(0, 10311, 10);
        Assert.True(lv10.POW > lv1.POW && lv10.SPD > lv1.SPD);
        Assert.True(evolved.POW > lv10.POW);
    }

    [Fact]
    public void EnchantExpCountsTheMaterialsLevelAndElementAndLevelsUpAtTheRequirement()
    {
        Character ch = DBManager.Instance.GetCharacter(10101);
        InvenCard mat = new InvenCard(0, 10201, 3, 30);
        // (base exp 100 + 3 * 10) * 3 + 30 / 3 = 400; a material of the base card's element gives half again.
        Assert.Equal(400, NumValCalculator.CalcEnchantExp(mat, false, false));
        Assert.Equal(600, NumValCalculator.CalcEnchantExp(mat, true, false));
        int req = NumValCalculator.CalcReqExp(1, ch, 0);
        Assert.Equal(1, NumValCalculator.CalcLv(req - 1, ch, 0, 50));
        Assert.Equal(2, NumValCalculator.CalcLv(req, ch, 0, 50));
        Assert.Equal(5, NumValCalculator.CalcLv(int.MaxValue, ch, 0, 5));
    }

    [Fact]
    public void ListSortsDeployedCardsFirstThenByTheCategoryHighToLow()
    {
        CardListUI list = Scene<CardListUI>();
        InvenCard lv3 = new InvenCard(1, 10101, 3), lv7 = new InvenCard(2, 10201, 7), deployed = new InvenCard(3, 10401, 1);
        deployed.CardListRenderData.IsDeployed = true;
        var sorts = (Dictionary<CardListUI.eSortCategory, Comparison<InvenCard>>)typeof(CardListUI).GetField("m_SortFuncDic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
        var cards = new List<InvenCard> { lv3, lv7, deployed };
        cards.Sort(sorts[CardListUI.eSortCategory.LV]);
        Assert.Equal(new[] { deployed, lv7, lv3 }, cards);
        cards.Sort(sorts[CardListUI.eSortCategory.GET]);       // the latest got (highest handle) first
        Assert.Equal(new[] { deployed, lv7, lv3 }, cards);
    }

    [Fact]
    public void FormationRefusesACardOverThePlayersCost()
    {
        long a = Card(10101), b = Card(10201);
        Me.Cost = 7;
        LogIn();
        Scene<MsgBoxManager>();
        FormationTap tap = Scene<FormationTap>();
        Set(tap, "m_CurCost", 0);
        Assert.True((bool)Call(tap, "CheckCost", Inven(a)));
        Set(tap, "m_CurCost", 5);
        Assert.False((bool)Call(tap, "CheckCost", Inven(b)));    // 5 + 5 over a cost of 7
        tap.gameObject.SetActive(false);   // the tab saves the teams as it closes: while the network stands
    }

    [Fact]
    public void LockedCardCannotBePutUpForSale()
    {
        long a = Card(10401), b = Card(10402);
        Me.Cards[0] = WithFavorite(Me.Cards[0]);
        LogIn();
        SellTap tap = Scene<SellTap>();
        tap.m_ContentList = new List<CardListUIContentCopy> { Slot(null), Slot(null) };
        // The list's page of two slots (the prefab's), filled from the inventory.
        tap.m_CardListUI.m_CardContentList = new List<CardListUIContent> { Scene<CardListUIContent>(), Scene<CardListUIContent>() };
        tap.m_CardListUI.LoadFromInven();
        tap.m_CardListUI.CheckUsingAtFormationAndFavorite(true);     // as the tab does when it opens
        Assert.True(Inven(a).CardListRenderData.IsUsed);
        foreach (long h in new[] { a, b })
            Call(tap, "OnClickListContent", tap.m_CardListUI.m_CardContentList.First(c => c.CardInfo == Inven(h)));
        Assert.Equal(new[] { b }, tap.m_ContentList.Where(c => c.CardInfo != null).Select(c => c.CardInfo.Handle));
    }

    static BasicCard WithFavorite(BasicCard c) { c.iFavorite = 1; return c; }
}
