// Part of the host (the scenes' objects): what the card management prefabs' objects carry that the
// card code fetches with GetComponent and uses without a check (see SceneAssets.Components), and the
// card management scene's layout as its code declares it (SceneAssets.Layout): the main menu's card
// sub-menu tween, the card list's page of slots, the four tabs with their classes and slot lists.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

static class CardsNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // A stat row's value labels blink their "+n" with a TweenAlpha (BasicStatDisplayBehaviour.Display).
        SceneAssets.Components["BasicStatDisplayBehaviour.m_ValLabel"] = new[] { "TweenAlpha" };
        SceneAssets.Components["BasicStatDisplayBehaviour.m_PlusValLabel"] = new[] { "TweenAlpha" };
        // Buttons whose label the code reads from the button's object (GetComponentInChildren<UILabel>).
        SceneAssets.Components["EvolutionPopupBehaviour.m_ConfirmBtn"] = new[] { "UILabel" };
        // The stone popup's box and its definite-enchant panel slide in with a TweenPosition.
        SceneAssets.Components["SSEnchantPopupUI.m_BoxObj"] = new[] { "TweenPosition" };
        SceneAssets.Components["SSEnchantPopupUI.m_DefPopupObj"] = new[] { "TweenPosition" };
        // The chain popup's start button panel takes touches through its collider.
        SceneAssets.Components["CharChainPopupBehaviour.m_StartBtnPanel"] = new[] { "UnityEngine.BoxCollider" };
        // Its title blinks with a TweenAlpha once the mission is done.
        SceneAssets.Components["CharChainPopupBehaviour.m_TopLabel"] = new[] { "TweenAlpha" };
        // Stone cards blink their level, the combine tab its enchant sum (TweenAlpha); a collection
        // stone's glow is a sprite animation on a sprite.
        SceneAssets.Components["SpiritStoneBehaviour.m_StoneLv"] = new[] { "TweenAlpha" };
        SceneAssets.Components["SSCombineTab.m_EncSumLabel"] = new[] { "TweenAlpha" };
        SceneAssets.Components["ItemColInfo.m_GlowAni"] = new[] { "UISprite" };
        // The card info popup's voice button shows its speaker sprite (CardInfoPopup.Open: m_PlayVoiceBtn.tweenTarget
        // .GetComponent<UISprite>()); a line's subtitle is a speech bubble prefab (CreateCardInfoSpeechBubble:
        // GetComponent<CCardInfoSpeechBubble>()).
        SceneAssets.Components["CardInfoPopup.m_PlayVoiceBtn"] = new[] { "UISprite" };
        SceneAssets.Components["CardInfoPopup.PrefabSpeechBubble"] = new[] { "CCardInfoSpeechBubble" };

        // The main menu's card sub-menu opens and closes by its tweens: Open hooks the close on the
        // first (m_ContentTwList[0].onFinished) and plays them all.
        SceneAssets.Layout("CardManageSubMenu", c =>
        {
            var menu = (CardManageSubMenu)c;
            if (menu.m_ContentTwList.Count == 0) menu.m_ContentTwList.Add(Scenes.Placed<TweenScale>("Content", menu.transform));
        });

        // A card list's page: its slots in the list's "ScrollPanel/Grid" (STEP_ENCHANT10 and STEP_FORMAION8
        // walk them there), as many as a page holds (CardListUI.CardCntPerPage is the slots' count; its
        // MaxPage gives 10 a page), each a button that reports to the list (Start sets the targets of its
        // UIButtonMessage and UIButtonMessageForLongPress; the list's handlers OnClickContent and
        // OnLongPressContent take the slot's object).
        SceneAssets.Layout("CardListUI", c =>
        {
            var list = (CardListUI)c;
            if (list.m_CardContentList.Count > 0) return;
            list.m_ScrollPanel.name = "ScrollPanel";
            Transform grid = list.m_ScrollPanel.transform.Find("Grid");
            for (int i = 0; i < 10; i++)
            {
                CardListUIContent slot = Scenes.Placed<CardListUIContent>(i.ToString(), grid, typeof(UIButtonMessage), typeof(UIButtonMessageForLongPress));
                slot.GetComponent<UIButtonMessage>().functionName = "OnClickContent";
                slot.GetComponent<UIButtonMessageForLongPress>().functionName = "OnLongPressContent";
                list.m_CardContentList.Add(slot);
            }
        });

        // The card management panel: "CardManagePanel" (STEP_ENCHANT10 and STEP_FORMAION8/13 find it by
        // name); its four tab radio buttons are one group that starts with none checked (the scene's
        // message SelectFormation/... checks one; OnUnload unchecks them through optionCanBeNone), and
        // each tab stays hidden until its radio button shows it (TabPageBehaviour.OnStateChange(true)
        // shows only a hidden page).
        SceneAssets.Layout("CardManageMain", c =>
        {
            var panel = (CardManageMain)c;
            panel.name = "CardManagePanel";
            foreach (UICheckbox radio in new[] { panel.m_FormationRadioBtn, panel.m_EnchantRadioBtn, panel.m_UpgradeRadioBtn, panel.m_SellRadioBtn })
            {
                radio.radioButtonRoot = panel.transform;
                radio.startsChecked = false;
            }
        });
        foreach (string tab in new[] { "m_FormationTap", "m_EnchantTap", "m_UpgradeTap", "m_SellTap" }) SceneAssets.Hidden.Add("CardManageMain." + tab);
        // The tabs' classes, on the tabs' objects (CardManageMain.OnRefreshFavorite, SubScene_CardManage
        // .SetPVPTeamFormatiton: m_XTap.GetComponent<XTap>()), over the panel's card list.
        SceneAssets.Layout("SubScene_CardManage", c =>
        {
            CardManageMain panel = ((SubScene_CardManage)c).m_CardManageMain;
            FormationTab(panel);
            EnchantTab(panel);
            UpgradeTab(panel);
            SellTab(panel);
        });
        // The enchant and upgrade tabs' show effects stand under their own effect root, not on the tab: the
        // tab turns that root on again as it closes (EnchantTap/UpgradeTap.OnDisable: m_ShowEffect.transform.parent).
        SceneAssets.Under["EnchantTap.m_ShowEffect"] = "ShowEffectRoot";
        SceneAssets.Under["UpgradeTap.m_ShowEffect"] = "ShowEffectRoot";
        AddStones();
        AddCollection();

        // The card info popup: its evolution recipe's material slots, one a material of an Evolutions row
        // (Evol_Material1-4; RenderEvolution fills m_MatContents[i] from the i-th); its chain items, one a
        // position whose completion counts (CharChainManager.IsFullCompleted: 1-4), under one row it hides
        // for a card without a chain (RenderStory: m_ChainItems[0].transform.parent), each opening the
        // popup's chain popup (ChainItem.OnClickItem); its spirit stone slots, one a slot a card has
        // (InvenCard.MaxSpiritStoneSlotCnt: 5), each reporting to the popup (OnClickSlot:
        // m_Parent.OnClickSpiritStoneSlot).
        // Its own popups are hidden until their Open shows them (EvolutionPopupBehaviour.Open, SpecializePopupBehaviour
        // .Open, CharChainPopupBehaviour.Open: gameObject.SetActive(true)).
        foreach (string popup in new[] { "m_EvolutionPopup", "m_SpecializePopup", "m_CharChainPopup" }) SceneAssets.Hidden.Add("CardInfoPopup." + popup);
        SceneAssets.Layout("CardInfoPopup", c =>
        {
            var popup = (CardInfoPopup)c;
            if (popup.m_MatContents.Count == 0)
                for (int i = 0; i < 4; i++) popup.m_MatContents.Add(Scenes.Placed<CardListUIContentCopy>("Mat" + i, popup.transform));
            if (popup.m_ChainItems.Count == 0)
            {
                Transform row = popup.transform.Find("ChainItems");
                for (int i = 0; i < 4; i++)
                {
                    ChainItem item = Scenes.Placed<ChainItem>(i.ToString(), row);
                    Share(ref item.m_CharChainPopup, popup.m_CharChainPopup);
                    popup.m_ChainItems.Add(item);
                }
            }
            if (popup.m_SpiritStoneSlotList.Count == 0)
                for (int i = 0; i < 5; i++)
                {
                    SpiritStoneSlotBehaviour slot = Scenes.Placed<SpiritStoneSlotBehaviour>("StoneSlot" + i, popup.transform);
                    Share(ref slot.m_Parent, popup);
                    popup.m_SpiritStoneSlotList.Add(slot);
                }
            // Its four page radio buttons are one group under their root (Open re-renders the checked one:
            // m_StatsRadioBtn.radioButtonRoot.GetComponentsInChildren; hides m_RadioBtnsRootObj for a manager),
            // the stats page the one checked at the start (Open leaves it to a checkbox not yet started to apply it).
            foreach (UICheckbox radio in new[] { popup.m_StatsRadioBtn, popup.m_SkillRadioBtn, popup.m_SpiritStoneRadioBtn, popup.m_StoryRadioBtn })
            {
                radio.transform.parent = popup.m_RadioBtnsRootObj.transform;
                radio.radioButtonRoot = popup.m_RadioBtnsRootObj.transform;
                radio.startsChecked = radio == popup.m_StatsRadioBtn;
            }
            // The popup's own popups (evolution, specialization, chains, stones) stand whole, to the depth of their parts.
            WireDeeper(popup);
        });
        // The evolution effect (the evolution popup's; the stone combine's prefab) brings in the materials, one a slot of
        // a recipe (Evol_Material1-4; CS_Item_Combine.resource_item_sid: 4), a card's showing its thumbnail, a stone's its
        // stone (StartEvolutionEffect), each scaling and fading in, the first going on to the dummies (ShowMats); a dummy
        // fades, spins and shrinks, the one whose name ends in "1" going on to the after card (ShowDummy, StartDummyHide).
        SceneAssets.Layout("EvolutionEffect", c =>
        {
            var effect = (EvolutionEffect)c;
            if (effect.m_mats.Count == 0)
                for (int i = 0; i < 4; i++) effect.m_mats.Add(Scenes.Placed<UISprite>("Mat" + i, effect.transform, typeof(TweenScale), typeof(TweenAlpha)).gameObject);
            if (effect.m_matSSs.Count == 0)
                for (int i = 0; i < 4; i++) effect.m_matSSs.Add(Scenes.Placed<SpiritStoneBehaviour>("MatSS" + i, effect.transform, typeof(TweenScale), typeof(TweenAlpha)).gameObject);
            if (effect.m_dummyMats.Count == 0)
                effect.m_dummyMats.Add(Scenes.Placed<TweenAlphaGroup>("Dummy1", effect.transform, typeof(Tween360Rotation), typeof(TweenScale)).gameObject);
        });
        // The sell tab's gold display is hidden until a sale opens it (SellTap.OnRecvSell: Open); it fades its
        // background, then its gold (m_GoldObj's TweenAlphaGroup), and closes by the tween on its own object
        // (GetGoldGpDisplayBehaviour.Init).
        SceneAssets.Hidden.Add("SellTap.m_GetGoldGpDisplay");
        SceneAssets.Components["GetGoldGpDisplayBehaviour.m_GoldObj"] = new[] { "TweenAlphaGroup" };
        SceneAssets.Layout("GetGoldGpDisplayBehaviour", c =>
        {
            var display = (GetGoldGpDisplayBehaviour)c;
            if (display.GetComponent<UITweener>() == null) display.gameObject.AddComponent<TweenAlpha>();
            if (display.m_BgTw == null) display.m_BgTw = Scenes.Placed<TweenAlpha>("Bg", display.transform);
        });
    }

    /// <summary>The spirit stone screen's layout: the stone list's page of slots and the three tabs with their
    /// classes over the screen's list.</summary>
    static void AddStones()
    {
        // The stone list's page: its slots (SpiritStoneListUI.CntPerPage is the slots' count; its MaxPage gives
        // 10 a page), each a button reporting to the list (Start sets its UIButtonMessage's target; the list's
        // handler OnClickContent takes the slot's object).
        SceneAssets.Layout("SpiritStoneListUI", c =>
        {
            var list = (SpiritStoneListUI)c;
            if (list.m_StoneContentList.Count > 0) return;
            for (int i = 0; i < 10; i++)
            {
                SpiritStoneListUIContent slot = Scenes.Placed<SpiritStoneListUIContent>(i.ToString(), list.m_ScrollPanel.transform, typeof(UIButtonMessage));
                slot.GetComponent<UIButtonMessage>().functionName = "OnClickContent";
                list.m_StoneContentList.Add(slot);
            }
        });
        // The stone screen: its three tab radio buttons are one group that starts with none checked (Open checks
        // one); the tabs' classes on the tabs' objects (SpiritStoneManageMain.Open/OnRecvDel: m_XTab.GetComponent
        // <SSXTab>()) over the screen's stone list, the sell tab with as many slots as its request carries
        // (CS_Item_Sell.sell_item_sid: 12), the combine tab's materials likewise (CS_Item_Combine.resource_item_sid:
        // 4, beside the first stone chosen, m_FirstSelected).
        // The main scene's shared boxes hold the stone screen (laid out here, the scene's top object, so that its
        // tabs' parts stand wired to the depth of the popups they open); the card info popup opens that screen to
        // equip a card's slot (CardInfoPopup.m_SpiritManageMain: Open(false, CardInfo, slotIdx)).
        SceneAssets.Layout("MsgBoxManager", c =>
        {
            var boxes = (MsgBoxManager)c;
            Share(ref boxes.CardInfoPopup.m_SpiritManageMain, boxes.SpiritStoneMain);
            // Its own stone popup stands over no stone list (SSEnchantPopupUI.OnClickFavoriteBtn checks m_StoneListUI).
            Share(ref boxes.CardInfoPopup.m_SpiritEnchantPopup.m_StoneListUI, null);
            var screen = boxes.SpiritStoneMain;
            foreach (UICheckbox radio in new[] { screen.m_EnchantRadioBtn, screen.m_SellRadioBtn, screen.m_CombineRadioBtn })
            {
                radio.radioButtonRoot = screen.transform;
                radio.startsChecked = false;
            }
            SSEnchantTab enchant = screen.m_EnchantTab.GetComponent<SSEnchantTab>() ?? screen.m_EnchantTab.gameObject.AddComponent<SSEnchantTab>();
            Share(ref enchant.m_StoneListUI, screen.m_SpiritStoneListUI);
            Share(ref enchant.m_SSEnchantPopupUI.m_StoneListUI, screen.m_SpiritStoneListUI);
            Share(ref enchant.m_MainPopup, screen);
            Scenes.Wire(enchant, 1);
            SSSellTab sell = screen.m_SellTab.GetComponent<SSSellTab>() ?? screen.m_SellTab.gameObject.AddComponent<SSSellTab>();
            Share(ref sell.m_StoneListUI, screen.m_SpiritStoneListUI);
            sell.m_ContentList = new List<SpiritStoneBehaviour>();
            for (int i = 0; i < 12; i++) sell.m_ContentList.Add(Scenes.Placed<SpiritStoneBehaviour>("Slot" + i, sell.transform));
            Scenes.Wire(sell, 1);
            SSCombineTab combine = screen.m_CombineTab.GetComponent<SSCombineTab>() ?? screen.m_CombineTab.gameObject.AddComponent<SSCombineTab>();
            Share(ref combine.m_StoneListUI, screen.m_SpiritStoneListUI);
            combine.m_ContentList = new List<SpiritStoneBehaviour>();
            for (int i = 0; i < 4; i++) combine.m_ContentList.Add(Scenes.Placed<SpiritStoneBehaviour>("Mat" + i, combine.transform));
            Scenes.Wire(combine, 1);
            // The tabs' popups stand whole, to the depth of their parts.
            WireDeeper(screen);
        });
        SceneAssets.Hidden.Add("SSSellTab.m_GetGoldGpDisplay");
        // The stone popup asks through the main scene's shared boxes: its scene leaves its own box fields empty
        // (SSEnchantPopupUI.Init takes MsgBoxManager's MsgBoxYN and MsgBoxNotice when they are).
        // Its definite-enchant panel, hidden until its button opens it with its cover (OnClickDefEnchantPopupBtn
        // shows m_DefPopupObj and m_DefPopupBg, and blocks touches meanwhile through the popup's own collider):
        // the steps from the stone's level on, as many as m_DefCurPoss places (3), in their row; every step of a
        // stone, one a level below the last (SetFulDefinteItem: one a Justencs row of 0 to SpiritStone.MaxLv - 2);
        // and the player's materials, one a kind of material those steps take (SetOwnMats: no more than the
        // distinct Je_element_id).
        SceneAssets.Hidden.Add("SSEnchantPopupUI.m_DefPopupObj");
        SceneAssets.Hidden.Add("SSEnchantPopupUI.m_DefPopupBg");
        SceneAssets.Layout("SSEnchantPopupUI", c =>
        {
            var popup = (SSEnchantPopupUI)c;
            Share(ref popup.m_MsgBoxYN, null);
            Share(ref popup.m_MsgBoxNotice, null);
            if (popup.GetComponent<Collider>() == null) popup.gameObject.AddComponent<BoxCollider>();
            if (popup.m_DefPopupCurs.Count == 0)
                for (int i = 0; i < 3; i++) popup.m_DefPopupCurs.Add(Scenes.Placed<DefiniteEnchantItem>("Cur" + i, popup.m_DefPopupCurParent.transform));
            int steps = new SpiritStone(0, 0, 1).MaxLv - 1;
            if (popup.m_DefPopupFull.Count == 0)
                for (int i = 0; i < steps; i++) popup.m_DefPopupFull.Add(Scenes.Placed<DefiniteEnchantItem>("Step" + i, popup.m_DefPopupObj.transform));
            var kinds = new List<int>();
            for (int i = 0; i < steps; i++)
            {
                Justenc step = SingletonBehaviour<DBManager>.Instance.GetDefinteEnchantInfo(i);
                if (step != null && !kinds.Contains(step.Je_element_id)) kinds.Add(step.Je_element_id);
            }
            for (int i = popup.m_OwnDefMats.Count; i < kinds.Count; i++)
            {
                popup.m_OwnDefMats.Add(Scenes.Placed<UISprite>("Mat" + i, popup.m_DefPopupObj.transform));
                popup.m_OwnDefMatCnts.Add(Scenes.Placed<UILabel>("MatCnt" + i, popup.m_DefPopupObj.transform));
            }
        });
    }

    /// <summary>The collection's layout: the title that comes out with it (CollectionPanel.Init hooks the close on
    /// m_ComeOutObjList[0]; SimpleComeOutBehaviour moves by the TweenPosition on its object), and in each stone grid
    /// (common, rare, unique) one ItemCollectionSet a row of the ItemCollections table, named in the rows' order
    /// (LoadItemCollection takes the grid's children in name order, the i-th for row i), each with a stone a column
    /// of its row (ItemCollection.ItemColCommons/Rares/Uniques: 4; ItemCollectionSet.SetData fills one a column).</summary>
    static void AddCollection()
    {
        SceneAssets.Hidden.Add("CollectionPanel.m_StoneCollectionPopup");
        SceneAssets.Hidden.Add("CollectionPanel.m_CollectionPopup");      // hidden until a row opens it (OpenCollectionPopup)
        SceneAssets.Layout("SubScene_Collection", c =>
        {
            CollectionPanel panel = ((SubScene_Collection)c).m_CollectionPanel;
            if (panel.m_ComeOutObjList.Count == 0) panel.m_ComeOutObjList.Add(Scenes.Placed<SimpleComeOutBehaviour>("ComeOut", panel.transform, typeof(TweenPosition)));
            int rows = SingletonBehaviour<DBManager>.Instance.ItemCollections.Count;
            foreach (UIGrid grid in new[] { panel.m_ItemGridCommon, panel.m_ItemGridRare, panel.m_ItemGridUnique })
                for (int i = grid.transform.childCount; i < rows; i++)
                {
                    ItemCollectionSet set = Scenes.Placed<ItemCollectionSet>(i.ToString().PadLeft(rows.ToString().Length, '0'), grid.transform);
                    set.m_ItemColInfos = new ItemColInfo[4];
                    for (int col = 0; col < 4; col++) set.m_ItemColInfos[col] = Scenes.Placed<ItemColInfo>(col.ToString(), set.transform);
                }
            // The stone's popup, hidden until a stone opens it (StoneCollectionPopupBehaviour.Open), shows a common or
            // rare stone's list of stones of its kind in its slots (OpenCommon/OpenRare fill one a slot from a list
            // that holds at least the stone itself: CollectionPanel.GetStoneList), one each.
            StoneCollectionPopupBehaviour stones = panel.m_StoneCollectionPopup;
            if (stones.m_CmnStones.Count == 0) stones.m_CmnStones.Add(Scenes.Placed<SpiritStoneBehaviour>("Stone0", stones.m_CommonBox.transform));
            if (stones.m_RareStones.Count == 0) stones.m_RareStones.Add(Scenes.Placed<SpiritStoneBehaviour>("Stone0", stones.m_RareBox.transform));
            WireDeeper(panel);
        });
    }

    /// <summary>The formation tab: the FormationTap on the tab "FormationTap" (STEP_FORMAION13 finds it by name),
    /// its grid at "TopCtrlsParent/ScrollPanel/Grid" (STEP_FORMAION13/14) holding teams "1".."5" (GetFormationObj
    /// parses the name; Load: five teams, m_TeamObjList by team index, SubScene_CardManage.SetPVPTeamFormatiton
    /// shows the fifth) of slots named by position and index, FW/MF/DF 0-2, GK0, PVP0 (LoadPos), each slot's
    /// FormationUIContent holding that position and index (SetCardInFormation finds the slot of (pos, idx)), a button
    /// to the tab.</summary>
    static void FormationTab(CardManageMain panel)
    {
        GameObject tab = panel.m_FormationTap.gameObject;
        tab.name = "FormationTap";
        FormationTap tap = tab.GetComponent<FormationTap>() ?? tab.AddComponent<FormationTap>();
        Share(ref tap.m_CardListUI, panel.m_CardListUI);
        Scenes.Wire(tap, 1);
        Transform grid = tap.m_Grid.transform;
        grid.name = "Grid";
        grid.parent = tab.transform.Find("TopCtrlsParent/ScrollPanel");
        // The grid's panel drags the teams (FormationTap.Start: GetComponentInChildren<UIDraggablePanel>(); STEP_FORMAION14).
        if (grid.parent.GetComponent<UIDraggablePanel>() == null) grid.parent.gameObject.AddComponent<UIDraggablePanel>();
        tap.m_TeamObjList.Clear();
        for (int team = 1; team <= 5; team++)
        {
            Transform obj = grid.Find(team.ToString());
            foreach (eChPosition pos in new[] { eChPosition.FW, eChPosition.MF, eChPosition.DF, eChPosition.GK, eChPosition.PVP })
                for (int i = 0; i < (pos == eChPosition.GK || pos == eChPosition.PVP ? 1 : 3); i++)
                {
                    FormationUIContent slot = obj.Find(pos.ToString() + i).GetComponent<FormationUIContent>();
                    slot.m_Position = pos;
                    slot.m_Index = i;
                    // A slot is a button reporting to the tab (OnClickContent takes the slot's object).
                    UIButtonMessage button = slot.GetComponent<UIButtonMessage>();
                    button.target = tab;
                    button.functionName = "OnClickContent";
                }
            tap.m_TeamObjList.Add(obj.gameObject);
        }
    }

    /// <summary>The enchant tab: the EnchantTap on the panel's card list, with as many material slots as the
    /// request carries (CS_Enchant.resource_card: 8; ConfirmEnchant packs the slots' cards into it), each
    /// with its perform effect (OnDisable: GetComponent&lt;EnchantMatPerfomBehaviour&gt;()); the base card's effect
    /// plays a first tween, then a sprite effect whose end ends it (EnchantBasePerfomBehaviour.Start hooks
    /// index 0 of each).</summary>
    static void EnchantTab(CardManageMain panel)
    {
        GameObject tab = panel.m_EnchantTap.gameObject;
        EnchantTap tap = tab.GetComponent<EnchantTap>() ?? tab.AddComponent<EnchantTap>();
        Share(ref tap.m_CardListUI, panel.m_CardListUI);
        tap.m_MatContentList = new List<CardListUIContentCopy>();
        for (int i = 0; i < 8; i++) tap.m_MatContentList.Add(Scenes.Placed<CardListUIContentCopy>("Mat" + i, tab.transform, typeof(EnchantMatPerfomBehaviour)));
        // Both wait for Play: the tween stands still, the sprite effect hidden (its Reset shows it).
        EnchantBasePerfomBehaviour effects = Scenes.Placed<EnchantBasePerfomBehaviour>("BaseEnchantEffects", tab.transform, typeof(TweenScale));
        effects.GetComponent<TweenScale>().enabled = false;
        effects.m_1stTweeners.Add(effects.GetComponent<TweenScale>());
        effects.m_2ndEffects.Add(Scenes.Placed<UISpriteAnimationInstant>("Effect", effects.transform));
        effects.m_2ndEffects[0].gameObject.SetActive(false);
        tap.m_BaseEnchantEffects = effects;
        Scenes.Wire(tap, 1);
    }

    /// <summary>The upgrade tab: the UpgradeTap on the panel's card list, with as many material slots as the
    /// request carries (CS_SpecialEnchant.resource_card: 5; one a point of the base card's TotalValue), each in
    /// its own cell of the material grid (InitMats shows or hides a slot's parent).</summary>
    static void UpgradeTab(CardManageMain panel)
    {
        GameObject tab = panel.m_UpgradeTap.gameObject;
        UpgradeTap tap = tab.GetComponent<UpgradeTap>() ?? tab.AddComponent<UpgradeTap>();
        Share(ref tap.m_CardListUI, panel.m_CardListUI);
        Scenes.Wire(tap, 1);
        tap.m_MatContentList = new List<CardListUIContentCopy>();
        for (int i = 0; i < 5; i++)
        {
            Transform cell = tap.m_MatCardGrid.transform.Find(i.ToString());
            tap.m_MatContentList.Add(Scenes.Placed<CardListUIContentCopy>("Mat", cell, typeof(RarityStarsHelper)));
        }
    }

    /// <summary>The sell tab: the SellTap on the panel's card list, with as many slots as the request carries
    /// (CS_SellCard.sell_card_handle: 12; ConfirmSell packs the slots' cards into it).</summary>
    static void SellTab(CardManageMain panel)
    {
        GameObject tab = panel.m_SellTap.gameObject;
        SellTap tap = tab.GetComponent<SellTap>() ?? tab.AddComponent<SellTap>();
        Share(ref tap.m_CardListUI, panel.m_CardListUI);
        tap.m_ContentList = new List<CardListUIContentCopy>();
        for (int i = 0; i < 12; i++) tap.m_ContentList.Add(Scenes.Placed<CardListUIContentCopy>("Slot" + i, tab.transform));
        Scenes.Wire(tap, 1);
    }

    /// <summary>Points a field at the scene's shared object, in place of the blank one the host gave it.</summary>
    static void Share<T>(ref T field, T shared) where T : Component
    {
        if (field != null && field != shared) Object.DestroyImmediate(field.gameObject);
        field = shared;
    }

    /// <summary>Wires the project's objects under the root that the host left blank for their depth (a prefab's
    /// popups in popups), as the prefab holds them whole.</summary>
    static void WireDeeper(Component root)
    {
        for (int pass = 0; pass < 3; pass++)
            foreach (MonoBehaviour part in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (part.GetType().Assembly == typeof(CardInfoPopup).Assembly) Scenes.Wire(part, 2);
    }
}
