using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The card and stone jobs as a player runs them (MainSceneFixture): the main menu's card button and its
/// sub-menu, the scenes and boxes as the host loads them, a player's taps, against the server stand-in
/// holding the player's cards and stones.
/// </summary>
public abstract class CardsFixture : MainSceneFixture
{
    /// <summary>A card in the player's record (as the server holds it), before login.</summary>
    protected long Card(int id, ushort lv = 1, int exp = 0)
    {
        BasicCard c = Me.AddCard(id, lv);
        c.iExp = exp;
        Me.Cards[Me.Cards.Count - 1] = c;
        return c.iHandle;
    }

    protected static InvenCard Inven(long handle) { return Singleton<Inventory>.Instance.GetCard(handle); }

    /// <summary>A player's tap on the object.</summary>
    protected static void Tap(Component c)
    {
        Assert.True(UICamera.Click(c.gameObject), c.name);
        Engine.Frame();
    }

    /// <summary>Into the main menu, the tutorial done, online as the login scene leaves it (LoginManager.m_IsOnline).</summary>
    protected MenuMain Main()
    {
        Me.Tutorial = TutorialManager.c_nCompleteStep;
        NetworkManager.Instance.IsActivated = true;
        return EnterMain();
    }

    /// <summary>The main menu's card button, then the sub-menu's button; the scene started.</summary>
    protected CardManageMain CardManage(string button)
    {
        MenuMain main = Main();
        Call(main, "OnClickCardManage");
        Assert.True(main.CardManageSubMenu.gameObject.activeSelf);
        Call(main.CardManageSubMenu, button);
        Assert.True(Until(() => CardManageMain.Instance != null && CardManageMain.Instance.IsStarted));
        Engine.Frame();
        return CardManageMain.Instance;
    }

    /// <summary>The list's slot showing the card.</summary>
    protected static CardListUIContent Listed(CardManageMain cm, long handle)
    {
        return cm.m_CardListUI.m_CardContentList.First(c => c.CardInfo != null && c.CardInfo.Handle == handle);
    }

    /// <summary>A player's long press on a list slot: the card's info popup (CardListUI.OnLongPressContent).</summary>
    protected CardInfoPopup LongPress(Component slot)
    {
        UICamera.Press(slot.gameObject, true);
        for (int i = 0; i < 15; i++) Engine.Frame();             // held past the long press's 0.3 s
        UICamera.Press(slot.gameObject, false);
        Engine.Frame();
        CardInfoPopup popup = MsgBoxManager.Instance.CardInfoPopup;
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.DoesNotContain(m_Errors, e => e.Contains("CardInfoPopup"));
        return popup;
    }

    /// <summary>The tab's card popup's main button (select, auto deploy, ...).</summary>
    protected static void PopupButton(CardManagePopupUI popup)
    {
        Assert.True(popup.IsOpened);
        Call(popup, "OnClickMainBtn");
        Engine.Frame();
    }
}

/// <summary>The card management jobs: the CardManage sub-scene's tabs over its card list; then the rules they rest on.</summary>
public class CardsTests : CardsFixture
{
    [Fact]
    public void FormationAutoDeploysTappedCardsChoosesTheAceAndTheTeamIsKeptOnTheServer()
    {
        long fw = Card(10101), gk = Card(10601);
        CardManageMain cm = CardManage("FormationBtnClick");
        FormationTap tap = cm.m_FormationTap.GetComponent<FormationTap>();
        Assert.True(tap.gameObject.activeInHierarchy);
        foreach (long h in new[] { fw, gk })
        {
            Tap(Listed(cm, h));
            PopupButton(tap.m_CardManagePopupUI);                // auto deploy
        }
        TeamFormation team = Singleton<TeamFormationManager>.Instance.CurTeamFormation;
        Assert.True(team.HasCard(Inven(fw)) && team.HasCard(Inven(gk)));
        Call(tap, "OnClickChooseAceBtn");                        // then the keeper's slot as the ace
        Tap(tap.m_TeamObjList[team.TeamIdx - 1].GetComponentsInChildren<FormationUIContent>().Single(s => s.CardInfo == Inven(gk)));
        Assert.Equal(gk, team.AceHandle);
        Call(cm, "OnClickPrevSceneBtn");
        int idx = Singleton<TeamFormationManager>.Instance.CurTeamIdx - 1;
        Assert.True(Until(() => Me.Teams[idx].iCardHandle.Contains(fw) && Me.Teams[idx].iCardHandle.Contains(gk)));
        Assert.Equal(gk, Me.Teams[idx].iCardHandle[Me.Teams[idx].iAceIndex]);
    }

    [Fact]
    public void FormationTabsAutoDeployButtonFillsTheTeamOnItsBoxsYesAndTheServerKeepsIt()
    {
        long fw = Card(10101), gk = Card(10601);
        CardManageMain cm = CardManage("EnchantBtnClick");
        Tap(cm.m_FormationRadioBtn);                              // the formation tab's radio button shows it alone
        FormationTap tap = cm.m_FormationTap.GetComponent<FormationTap>();
        Assert.True(Until(() => tap.gameObject.activeInHierarchy && !cm.m_EnchantTap.gameObject.activeInHierarchy));
        Call(tap, "OnClickAutoDeployBtn");
        Call(MsgBoxManager.Instance.MsgBoxYN, "OnClickYesBtn");  // the box's "auto deploy?" yes
        Call(cm, "OnClickPrevSceneBtn");
        int idx = Singleton<TeamFormationManager>.Instance.CurTeamIdx - 1;
        Assert.True(Until(() => Me.Teams[idx].iCardHandle.Contains(fw) && Me.Teams[idx].iCardHandle.Contains(gk)));
    }

    [Fact]
    public void FormationRefusesACardOverThePlayersCost()
    {
        long a = Card(10101), b = Card(10401);
        Me.Cost = 7;
        CardManageMain cm = CardManage("FormationBtnClick");
        FormationTap tap = cm.m_FormationTap.GetComponent<FormationTap>();
        Tap(Listed(cm, a));
        PopupButton(tap.m_CardManagePopupUI);
        Tap(Listed(cm, b));
        PopupButton(tap.m_CardManagePopupUI);                    // 5 + 5 over a cost of 7
        Assert.True(MsgBoxManager.Instance.MsgBoxNotice.gameObject.activeSelf);
        Assert.True(Singleton<TeamFormationManager>.Instance.CurTeamFormation.HasCard(Inven(a)));
        Assert.False(Singleton<TeamFormationManager>.Instance.CurTeamFormation.HasCard(Inven(b)));
    }

    /// <summary>The enchant tab from the card management's enchant button: the base card tapped and
    /// selected as the base, then the material tapped.</summary>
    EnchantTap Enchant(long baseCard, long mat)
    {
        CardManageMain cm = CardManage("EnchantBtnClick");
        EnchantTap tap = cm.m_EnchantTap.GetComponent<EnchantTap>();
        Tap(Listed(cm, baseCard));
        PopupButton(tap.m_CardManagePopupUI);                    // select as the base
        Tap(Listed(cm, mat));
        return tap;
    }

    [Fact]
    public void EnchantTakesTheMaterialAndTheBaseCardGetsItsExp()
    {
        Me.Gold = 10000;
        long baseCard = Card(10101), mat = Card(10401, 3, 40);
        EnchantTap tap = Enchant(baseCard, mat);
        Assert.Same(Inven(mat), tap.m_MatContentList[0].CardInfo);
        int expected = tap.ExpectedExp;
        Assert.Equal((100 + 3 * 10) * 3 + 40 / 3, expected);     // the level-3 material's exp, as the tab shows it
        Call(tap, "OnClickEnchantBtn");
        Assert.True(Until(() => Inven(mat) == null && Inven(baseCard).Exp == expected));
        Assert.Equal(2, Inven(baseCard).Lv);                     // the level it reaches (rarity 3: 86 exp to level 2, 486 to 3)
        Assert.Same(Inven(baseCard), tap.m_BaseContent.CardInfo);
    }

    [Fact]
    public void EnchantWithTooLittleGoldOffersTheShopInstead()
    {
        Me.Gold = 0;
        long baseCard = Card(10101), mat = Card(10401, 3, 40);
        EnchantTap tap = Enchant(baseCard, mat);
        Call(tap, "OnClickEnchantBtn");
        Assert.True(MsgBoxManager.Instance.MsgBoxYN.gameObject.activeSelf);
        Engine.Frame();
        Assert.False(Got(MSG_COMMAND.CS_ENCHANT));
        Assert.NotNull(Inven(mat));
    }

    [Fact]
    public void UpgradeTakesAMaterialAPointOfRarityAndRaisesTheUpgradeCount()
    {
        long baseCard = Card(10301, 99);
        long[] mats = { Card(10302, 99), Card(10401, 99) };
        CardManageMain cm = CardManage("EvolutionBtnClick");
        UpgradeTap tap = cm.m_UpgradeTap.GetComponent<UpgradeTap>();
        Tap(Listed(cm, baseCard));
        PopupButton(tap.m_CardManagePopupUI);
        Tap(Listed(cm, mats[0]));
        Assert.False(tap.m_UpgradeBtn.isEnabled);                // one of two (its rarity): not yet
        Tap(Listed(cm, mats[1]));
        Assert.True(tap.m_UpgradeBtn.isEnabled);
        Call(tap, "OnClickUpgradeBtn");
        Assert.True(Until(() => mats.All(m => Inven(m) == null) && Inven(baseCard).UpgradedValueCnt == 1));
    }

    [Fact]
    public void SoldCardsLeaveAndTheirPriceIsPaid()
    {
        long a = Card(10401), b = Card(10402);
        CardManageMain cm = CardManage("SellBtnClick");
        SellTap tap = cm.m_SellTap.GetComponent<SellTap>();
        Tap(Listed(cm, a));
        Tap(Listed(cm, b));
        Call(tap, "OnClickSellBtn");
        Assert.True(Until(() => Inven(a) == null && Inven(b) == null));
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 200 && Me.Gold == 200));
    }

    [Fact]
    public void LockedCardCannotBePutUpForSale()
    {
        long a = Card(10401), b = Card(10402);
        BasicCard locked = Me.Cards[0];
        locked.iFavorite = 1;
        Me.Cards[0] = locked;
        CardManageMain cm = CardManage("SellBtnClick");
        SellTap tap = cm.m_SellTap.GetComponent<SellTap>();
        Tap(Listed(cm, a));
        Tap(Listed(cm, b));
        Assert.Equal(new[] { b }, tap.m_ContentList.Where(c => c.CardInfo != null).Select(c => c.CardInfo.Handle));
    }

    [Fact]
    public void LockFromTheCardInfoPopupIsKeptByTheServerAndFlipsTheCard()
    {
        long a = Card(10401);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, a));
        Call(popup, "OnClickFavoriteBtn");
        Assert.True(Until(() => Inven(a).Favorite == 1));
        Assert.Equal(1, Me.Cards[0].iFavorite);
    }

    [Fact]
    public void VoiceFromTheCardInfoPopupPlaysTheCardsLineFromTheCdnAndShowsItsSubtitle()
    {
        long a = Card(10402);                                      // its Ch_Sound_ID 10402: its first battle line first
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, a));
        Assert.Equal("card_btn_speaker", popup.m_PlayVoiceBtn.tweenTarget.GetComponent<UISprite>().spriteName);
        Call(popup, "OnClickPlayVoiceBtn");
        Assert.True(Until(() => AssetBundleManager.Instance.GetAssetBundle("snd_10402_battle1") != null));
        Assert.Equal("Here I go!", popup.m_FullSizeCard.GetComponentInChildren<CCardInfoSpeechBubble>().LabelSpeech.text);
    }

    [Fact]
    public void EvolutionFromTheCardInfoPopupTurnsTheCardIntoItsResultAndPaysTheCost()
    {
        Me.Gold = 5000;
        long card = Card(10301), mat = Card(10302);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, card));
        Call(popup, "OnClickEvolutionBtn");
        Assert.True(popup.m_EvolutionPopup.gameObject.activeSelf);
        Call(popup.m_EvolutionPopup, "OnClickConfirmBtn");
        Assert.True(Until(() => Inven(card).ID == 10311 && Inven(mat) == null));
        Assert.True(Until(() => PlayerAssetManager.Instance.Gold == 4000 && Me.Gold == 4000));
    }

    [Fact]
    public void EvolutionsEffectHoldsTheEvolvedCardToReveal()
    {
        Me.Gold = 5000;
        long card = Card(10301);
        Card(10302);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, card));
        Call(popup, "OnClickEvolutionBtn");
        Call(popup.m_EvolutionPopup, "OnClickConfirmBtn");
        EvolutionEffect effect = popup.m_EvolutionPopup.m_Evolution;
        Assert.True(Until(() => effect.m_befCha.activeSelf && !effect.m_aftCha.activeSelf));    // started on the reply: the after card waits hidden
        string evolved = Singleton<ResourceManager>.Instance.GetCharThumbnailImgSprName(DBManager.Instance.GetCharacter(10311).Ch_Image_ID);
        Assert.Equal(evolved, effect.m_aftCha.GetComponentInChildren<UISprite>(true).spriteName);
        Assert.True(Until(() => !popup.m_EvolutionPopup.m_ScreenCoverObj.activeSelf));          // the effect plays to its end: the cover is gone
    }

    [Fact]
    public void EvolutionWithTooLittleGoldCannotBeConfirmed()
    {
        Me.Gold = 500;                                             // the evolution costs 1000
        long card = Card(10301);
        Card(10302);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, card));
        Call(popup, "OnClickEvolutionBtn");
        Assert.True(popup.m_EvolutionPopup.gameObject.activeSelf);
        Assert.False(popup.m_EvolutionPopup.m_ConfirmBtn.isEnabled);
    }

    [Fact]
    public void SpecializationResetFromTheCardInfoPopupIsKeptByTheServer()
    {
        long a = Card(10401);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, a));
        Call(popup, "OnClickOpenSpecializePopupBtn");
        SpecializePopupBehaviour specialize = popup.m_SpecializePopup;
        Assert.True(specialize.gameObject.activeSelf);
        Call(specialize, "OnClickResetBtn");
        Call(specialize.m_MsgBoxYN, "OnClickYesBtn");
        Assert.True(Until(() => Me.Cards[0].iPassiveLv[0] == 1));
        Assert.False(specialize.gameObject.activeSelf);
    }

    [Fact]
    public void ChainMissionStartsFromTheCardInfoPopupsChainItem()
    {
        long a = Card(10301);
        Card(10302);
        CardManageMain cm = CardManage("FormationBtnClick");
        CardInfoPopup popup = LongPress(Listed(cm, a));
        Tap(popup.m_StoryRadioBtn);                                // the story page shows the chain
        Call(popup.m_ChainItems[0], "OnClickItem");
        CharChainPopupBehaviour chain = popup.m_CharChainPopup;
        Assert.True(Until(() => chain.gameObject.activeSelf && chain.IsCompletedCollection));   // the server found the chain's card
        Call(chain, "OnClickStartBtn");
        Assert.True(Until(() => Singleton<CharChainManager>.Instance.CurChainCharBaseID == 10301));
        Assert.Equal(1, Singleton<CharChainManager>.Instance.CurChainPosition);
    }

    [Fact]
    public void ScoutingWithTheCardInventoryOverItsLimitOpensTheLimitBoxAndItsExpansion()
    {
        Me.MaxInven = 1;
        Card(10101);
        Card(10401);
        MenuMain main = Main();
        Call(main, "OnClickGacha");                                // refused: 2 cards of 1
        MsgBoxLodgeLimitOver box = MsgBoxManager.Instance.MsgBoxLodgeLimitOver;
        Assert.True(box.gameObject.activeSelf);
        Assert.Contains(" 2", box.m_CurLimitLabel.text);
        Assert.Contains("/1", box.m_CurLimitLabel.text);
        Assert.Null(SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.GACHA));
        Call(box, "OnClickExpansionBtn");                           // the shop's inventory room
        Assert.True(box.MsgBoxYN_Shop.gameObject.activeSelf);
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
    public void AnUpgradedCardThatEvolvesStillNeedsExpForItsNextLevel()
    {
        // 10301 (value 2) upgraded to a total of 6, then evolved into 10311 (value 3): the evolution
        // keeps its 4 upgrades (EvolutionPopupBehaviour), a total of 7.
        InvenCard evolved = new InvenCard(0, 10311, 1, 0, upgValueCnt: 4);
        Assert.True(evolved.ReqExp > 0);
        // The enchant's preview (EnchantTap) of a card with no exp keeps it at level 1.
        Assert.Equal(1, NumValCalculator.CalcLv(evolved.Exp, evolved.CharInfo, evolved.UpgradedValueCnt, evolved.CurMaxLv, evolved.Lv));
    }

    [Fact]
    public void ListSortsDeployedCardsFirstThenByTheCategoryHighToLow()
    {
        var list = new GameObject("List").AddComponent<CardListUI>();
        InvenCard lv3 = new InvenCard(1, 10101, 3), lv7 = new InvenCard(2, 10201, 7), deployed = new InvenCard(3, 10401, 1);
        deployed.CardListRenderData.IsDeployed = true;
        var sorts = (Dictionary<CardListUI.eSortCategory, Comparison<InvenCard>>)typeof(CardListUI).GetField("m_SortFuncDic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
        var cards = new List<InvenCard> { lv3, lv7, deployed };
        cards.Sort(sorts[CardListUI.eSortCategory.LV]);
        Assert.Equal(new[] { deployed, lv7, lv3 }, cards);
        cards.Sort(sorts[CardListUI.eSortCategory.GET]);       // the latest got (highest handle) first
        Assert.Equal(new[] { deployed, lv7, lv3 }, cards);
    }
}
