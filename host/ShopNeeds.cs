// Part of the host (the scenes' objects): what the scouting scene's objects carry that the gacha code
// fetches with GetComponent and uses without a check (see SceneAssets.Components), the draw's show as
// far as the code declares it, the main menu's shop sub-menu and shop box, the reward chooser's page of
// slots, the package popups' item slots, the transfer market's slots, and the boxes kept hidden until
// opened; applied whenever the program loads the scene that holds them (SceneAssets.Layout).
using System.Runtime.CompilerServices;
using UnityEngine;

static class ShopNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // Each tab page of the scouting panel is a GachaSceneTab (GachaScenePanel.Start).
        SceneAssets.Components["GachaScenePanel.m_RareGachaTab"] = new[] { "GachaSceneTab" };
        SceneAssets.Components["GachaScenePanel.m_FriendGachaTab"] = new[] { "GachaSceneTab" };
        // Both stand hidden until their radio button shows one (GachaScenePanel.Start checks the rare one:
        // TabPageBehaviour.OnStateChange), so their draw buttons wake after the panel's Instance is set.
        SceneAssets.Hidden.Add("GachaScenePanel.m_RareGachaTab");
        SceneAssets.Hidden.Add("GachaScenePanel.m_FriendGachaTab");
        // A transfer market slot's star row is laid out by a UIGrid (MenuFriendListItem.SetRarityStar).
        SceneAssets.Components["MenuFriendListItem.m_RarityStarObj"] = new[] { "UIGrid" };
        // Its ace skill's name and description alternate with a ping-pong TweenAlpha (SetCard).
        SceneAssets.Components["MenuFriendListItem.m_AceEffNameLabel"] = new[] { "TweenAlpha" };
        // A draw's new card is shown by the result popup's show effect, a tap target (a collider) whose tap
        // ends it (ShowEffect.StartCardAni, HideEffect: its UIButtonMessage).
        SceneAssets.Components["GachaFinishPopupBehaviour.m_ShowEffect"] = new[] { "UnityEngine.BoxCollider", "UIButtonMessage" };
        // The card popup of the shared popups opens on demand only (CardInfoPopup.Open); while it is
        // open, the collection list goes to it instead of the collection page.
        SceneAssets.Hidden.Add("MsgBoxManager.CardInfoPopup");
        // Its card back's illustrator and voice labels and its weather icon each stand in a row of their own,
        // shown or hidden through the row (Open by the language, RenderStats by the card's immunity).
        SceneAssets.Under["CardInfoPopup.m_FullScreenCardBackILLUSTLabel"] = "IllustRow";
        SceneAssets.Under["CardInfoPopup.m_FullScreenCardBackCVLabel"] = "CvRow";
        SceneAssets.Under["CardInfoPopup.m_WeatherIcon"] = "WeatherRow";

        // A scouting tab's buttons move in a loop by one tween (GachaSceneTab.Awake hooks its end,
        // StartMoveBtns plays it again): the field is declared UITweener, the scene's object is a moving tween.
        SceneAssets.Layout("GachaSceneTab", c =>
        {
            var tab = (GachaSceneTab)c;
            if (tab.m_BtnsTw == null) tab.m_BtnsTw = Scenes.Placed<TweenPosition>("m_BtnsTw", tab.transform);
        });
        // The scouting draw's touch effect fades in by a TweenAlphaGroup of style Once (GachaPerformPage.Init:
        // "Without a Once group the line after this loop throws").
        SceneAssets.Components["GachaPerformPage.m_TouchScreenEffObj"] = new[] { "TweenAlphaGroup" };
        // The draw's result cards: each cover fades by a TweenAlpha (SealedCardBehaviour.Awake), its card shows rarity stars
        // (SealedCardBehaviour.SetData: m_CardContent.GetComponent<RarityStarsHelper>()).
        SceneAssets.Components["SealedCardBehaviour.m_CoverTexture"] = new[] { "TweenAlpha" };
        SceneAssets.Components["SealedCardBehaviour.m_CardContent"] = new[] { "RarityStarsHelper" };
        // The main menu's shop sub-menu opens and closes by its tweens: Open hooks the close on the first
        // (m_ContentTwList[0].onFinished) and plays them all.
        SceneAssets.Layout("ShopSubMenu", c =>
        {
            var menu = (ShopSubMenu)c;
            if (menu.m_ContentTwList.Count == 0) menu.m_ContentTwList.Add(Scenes.Placed<TweenScale>("Content", menu.transform));
        });
        // The shop box's crystal icon stands in a row of its own, hidden for a match pack and shown again for
        // crystals and gold (MsgBoxYN_ShopBehaviour.OpenBuyMatch, OpenBuyCash: m_CashIcon's parent).
        SceneAssets.Under["MsgBoxYN_ShopBehaviour.m_CashIcon"] = "CashIconRow";
        // The reward chooser (the VIP store's, the 1-year package's) opens on demand only (MsgBoxSelectItem.Open);
        // its "all" filter tab reports to it (OnActivateAllFilterBtn: Open leaves the first filtering to the tab's
        // start), and it pages its choices through a page of slots (SetPage, RenderItems: m_Items; six a page, as in
        // SetPage's example of 13 entries on 6 slots), each a button that hands its object to the chooser (OnClickItem, OnLongPressItem).
        foreach (string owner in new[] { "MsgBoxVipStore", "MsgBoxYN_VipStoreBuy", "MsgBox1YearPackage", "MsgBoxYN_SelectItem" })
            SceneAssets.Hidden.Add(owner + ".m_MsgBoxSelectItem");
        SceneAssets.Layout("MsgBoxSelectItem", c =>
        {
            var chooser = (MsgBoxSelectItem)c;
            chooser.m_StartCheckbox.eventReceiver = chooser.gameObject;
            chooser.m_StartCheckbox.functionName = "OnActivateAllFilterBtn";
            if (chooser.m_Items.Count > 0) return;
            for (int i = 0; i < 6; i++)
            {
                VipStoreSelectItem slot = Scenes.Placed<VipStoreSelectItem>("Item" + i, chooser.transform, typeof(UIButtonMessage), typeof(UIButtonMessageForLongPress));
                UIButtonMessage click = slot.GetComponent<UIButtonMessage>();
                click.target = chooser.gameObject;
                click.functionName = "OnClickItem";
                UIButtonMessageForLongPress press = slot.GetComponent<UIButtonMessageForLongPress>();
                press.target = chooser.gameObject;
                press.functionName = "OnLongPressItem";
                chooser.m_Items.Add(slot);
            }
        });
        // The package popups' item slots (PackageItem, each a package number's crystals row): a package row holds up to five
        // numbers (package.package_number1 to 5); the bonus package's popup fills one a number (MsgBoxBonusPackage.ConfirmOpen),
        // the daily package's plural row one a number in its grid, hiding the rest (MsgBoxDailyPackage.ConfirmOpen).
        SceneAssets.Layout("MsgBoxBonusPackage", c => PackageItems(((MsgBoxBonusPackage)c).m_PackageItemList, c.transform));
        SceneAssets.Layout("MsgBoxDailyPackage", c => PackageItems(((MsgBoxDailyPackage)c).m_PluralItemList, ((MsgBoxDailyPackage)c).m_PluralItemGrid.transform));
        // The transfer market page's slots, shared by the GP market and the event scout: as many as the longer of the
        // two lists it shows (SC_EventScoutInfo.list: 6; SC_TransferUpdate.transfer_id: 5, the rest locked).
        SceneAssets.Layout("TransferMarketPanel", c =>
        {
            var panel = (TransferMarketPanel)c;
            if (panel.m_Slots.Length > 0) return;
            panel.m_Slots = new MenuFriendListItem[6];
            for (int i = 0; i < panel.m_Slots.Length; i++) panel.m_Slots[i] = Scenes.Placed<MenuFriendListItem>("Slot" + i, panel.transform);
        });
        // The draw's show and its result popup open on demand only (GachaPerformPage.Open, GachaFinishPopupBehaviour.Open;
        // OnComplete hides both again).
        SceneAssets.Hidden.Add("GachaScenePanel.m_PerformPage");
        SceneAssets.Hidden.Add("GachaPerformPage.m_GachaFinishPopup");
        SceneAssets.Layout("GachaPerformPage", c => GachaShow((GachaPerformPage)c));
        SceneAssets.Layout("GachaFinishPopupBehaviour", c => GachaResult((GachaFinishPopupBehaviour)c));
    }

    static void PackageItems(System.Collections.Generic.List<PackageItem> slots, Transform parent)
    {
        if (slots.Count > 0) return;
        for (int i = 0; i < 5; i++) slots.Add(Scenes.Placed<PackageItem>("PackageItem" + i, parent));
    }

    /// <summary>The scouting draw's show page beside the panel, as the scouting scene holds it: a start point, a landing
    /// point and a ship per card of a draw, up to ten (GachaPerformPage.Open picks distinct ones per card), the camera
    /// shake on the page's object (CreateShip: GetComponent&lt;CCameraShakeLocal&gt;()).</summary>
    static void GachaShow(GachaPerformPage page)
    {
        // The page stands beside the panel, not in it: GachaScenePanel.OnRecvGacha hides the panel, then opens the page.
        if (page.transform.parent != null) page.transform.parent = page.transform.parent.parent;
        page.gameObject.AddComponent<CCameraShakeLocal>();
        // The touch effect's second alpha group, the flicker of style Loop (GachaPerformPage.Init: Once fades in, Loop flickers).
        TweenAlphaGroup flicker = page.m_TouchScreenEffObj.AddComponent<TweenAlphaGroup>();
        flicker.style = UITweener.Style.Loop;
        flicker.enabled = false;
        for (int i = 0; i < 10; i++)
        {
            page.m_StartPointList.Add(Engine.Placeholder("StartPoint" + i).transform);
            page.m_LandingPointList.Add(Engine.Placeholder("LandingPoint" + i).transform);
            // A ship stands hidden until it is launched (GachaShipBehaviour.Create shows it, Clear hides it).
            GachaShipBehaviour ship = Scenes.Placed<GachaShipBehaviour>("Ship" + i, page.transform);
            ship.gameObject.SetActive(false);
            page.m_ShipList.Add(ship);
        }
    }

    /// <summary>The draw's result popup, to the depth its prefab holds it: the single card and ten result cards
    /// (GachaFinishPopupBehaviour.CardFaceUpRoutine walks ten), each moving in by a TweenTransform on its own object
    /// (Awake, SetData); the new card's show, whose reward "Card" shows the card's stars, the last of which lets the
    /// show go on (ShowEffect.PlaySlotOut, ShowEffectCard.ShowStar: m_Effect.RarityStarEnd).</summary>
    static void GachaResult(GachaFinishPopupBehaviour popup)
    {
        if (popup.m_CardList.Count > 0) return;
        bool active = popup.gameObject.activeSelf;
        popup.gameObject.SetActive(false);
        popup.m_SingleCard.gameObject.AddComponent<TweenTransform>();
        Scenes.Wire(popup.m_SingleCard, 1);
        Scenes.Wire(popup.m_ShowEffect, 1);
        Scenes.Placed<ShowEffectCard>("Card", popup.m_ShowEffect.m_Reward.transform).m_Effect = popup.m_ShowEffect;
        for (int i = 0; i < 10; i++) popup.m_CardList.Add(Scenes.Placed<SealedCardBehaviour>("Card" + i, popup.transform, typeof(TweenTransform)));
        popup.gameObject.SetActive(active);
    }
}
