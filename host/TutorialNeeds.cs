// What the main scene and the card management scene hold for the tutorial (the scene files are not
// written): the components the tutorial's code fetches and uses without a check, and the card
// management scene's formation tab as far as the code declares it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class TutorialNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The main UI's anchor: TutorialManager.AttachNGUIAnchor puts the tutorial under the first
        // active UIAnchor, and its steps find the sub-scenes loaded under MenuMain.AnchorTrans
        // (CardManageSubMenu: LoadSubScene(CARDMANAGE, AnchorTrans)) through that parent
        // (STEP_FORMAION8: TutorialManager.Instance.transform.parent.Find("SubScene_CardManage")).
        SceneAssets.Components["MenuMain.AnchorTrans"] = new[] { "UIAnchor" };
        // Labels the code reads off an object's children: the card list's sort button
        // (CardListUI.RefreshSortCategoryBtn), the card popup's specialize point notice
        // (CardManagePopupUI.PrintRemainSpecializePoint).
        SceneAssets.Components["CardListUI.m_SortCategoryBtn"] = new[] { "UILabel" };
        SceneAssets.Components["CardManagePopupUI.m_NoticeSpecializePointObj"] = new[] { "UILabel" };
        // The scouting draw's touch effect fades in by a TweenAlphaGroup of style Once (GachaPerformPage.Init:
        // "Without a Once group the line after this loop throws").
        SceneAssets.Components["GachaPerformPage.m_TouchScreenEffObj"] = new[] { "TweenAlphaGroup" };
        // The draw's result cards (GachaShow): each cover fades by a TweenAlpha (SealedCardBehaviour.Awake), its card shows rarity stars
        // (SealedCardBehaviour.SetData: m_CardContent.GetComponent<RarityStarsHelper>()).
        SceneAssets.Components["SealedCardBehaviour.m_CoverTexture"] = new[] { "TweenAlpha" };
        SceneAssets.Components["SealedCardBehaviour.m_CardContent"] = new[] { "RarityStarsHelper" };
    }

    /// <summary>The card management scene's formation tab, once the scene is loaded: the panel is
    /// "CardManagePanel" and its tab "FormationTap" (STEP_FORMAION8/13 find them by name); the tab's object
    /// carries the FormationTap (SubScene_CardManage.SetPVPTeamFormatiton: m_FormationTap.GetComponent&lt;FormationTap&gt;())
    /// on the panel's card list; its grid holds teams "1".."5" (GetFormationObj, Load: five teams, m_TeamObjList
    /// by team index) of slots named by position and index, FW/MF/DF 0-2, GK0, PVP0 (LoadPos), each slot's
    /// FormationUIContent holding that position and index (SetCardInFormation finds the slot of (pos, idx)).</summary>
    public static FormationTap FormationTab(SubScene_CardManage scene)
    {
        CardManageMain panel = scene.m_CardManageMain;
        panel.name = "CardManagePanel";
        GameObject tab = panel.m_FormationTap.gameObject;
        tab.name = "FormationTap";
        bool active = tab.activeSelf;
        tab.SetActive(false);
        FormationTap tap = tab.AddComponent<FormationTap>();
        tap.m_CardListUI = panel.m_CardListUI;
        Scenes.Wire(tap, 1);
        tap.m_TeamObjList = new List<GameObject>();
        for (int team = 1; team <= 5; team++)
        {
            Transform obj = tap.m_Grid.transform.Find(team.ToString());
            foreach (eChPosition pos in new[] { eChPosition.FW, eChPosition.MF, eChPosition.DF, eChPosition.GK, eChPosition.PVP })
                for (int i = 0; i < (pos == eChPosition.GK || pos == eChPosition.PVP ? 1 : 3); i++)
                {
                    FormationUIContent slot = obj.Find(pos.ToString() + i).GetComponent<FormationUIContent>();
                    slot.m_Position = pos;
                    slot.m_Index = i;
                }
            tap.m_TeamObjList.Add(obj.gameObject);
        }
        tab.SetActive(active);
        return tap;
    }

    /// <summary>The scouting draw's show page beside the panel, once the scouting scene is loaded, to the depth its prefab holds it:
    /// a start point, a landing point and a ship per card of a draw, up to ten (GachaPerformPage.Open picks distinct
    /// ones per card; GachaFinishPopupBehaviour.CardFaceUpRoutine walks ten result cards), the camera shake on the
    /// page's object (CreateShip: GetComponent&lt;CCameraShakeLocal&gt;()), the result popup and its ten cards.</summary>
    public static GachaPerformPage GachaShow(GachaScenePanel panel)
    {
        // The page stands beside the panel, not in it: GachaScenePanel.OnRecvGacha hides the panel, then opens the page.
        GachaPerformPage page = panel.m_PerformPage;
        page.transform.parent = panel.transform.parent;
        page.gameObject.AddComponent<CCameraShakeLocal>();
        // The touch effect's second alpha group, the flicker of style Loop (GachaPerformPage.Init: Once fades in, Loop flickers).
        TweenAlphaGroup flicker = page.m_TouchScreenEffObj.AddComponent<TweenAlphaGroup>();
        flicker.style = UITweener.Style.Loop;
        flicker.enabled = false;
        GachaFinishPopupBehaviour popup = page.m_GachaFinishPopup;
        bool active = popup.gameObject.activeSelf;
        popup.gameObject.SetActive(false);
        // Each result card moves in by a TweenTransform on its own object (GachaFinishPopupBehaviour.Awake, SetData).
        popup.m_SingleCard = Placed<SealedCardBehaviour>("SingleCard", popup.transform, typeof(TweenTransform));
        Scenes.Wire(popup, 1);
        // The new card's show, deeper in the prefab: its reward "Card" shows the card's stars, the last of which
        // lets the show go on (ShowEffect.PlaySlotOut, ShowEffectCard.ShowStar: m_Effect.RarityStarEnd).
        Scenes.Wire(popup.m_ShowEffect, 1);
        Placed<ShowEffectCard>("Card", popup.m_ShowEffect.m_Reward.transform).m_Effect = popup.m_ShowEffect;
        for (int i = 0; i < 10; i++)
        {
            page.m_StartPointList.Add(Engine.Placeholder("StartPoint" + i).transform);
            page.m_LandingPointList.Add(Engine.Placeholder("LandingPoint" + i).transform);
            page.m_ShipList.Add(Placed<GachaShipBehaviour>("Ship" + i, page.transform));
            SealedCardBehaviour card = Placed<SealedCardBehaviour>("Card" + i, popup.transform, typeof(TweenTransform));
            popup.m_CardList.Add(card);
        }
        popup.gameObject.SetActive(active);
        return page;
    }

    static T Placed<T>(string name, Transform parent, params System.Type[] also) where T : Component
    {
        GameObject go = Engine.Placeholder(name);
        go.transform.parent = parent;
        go.SetActive(false);
        foreach (System.Type t in also) go.AddComponent(t);
        T placed = go.AddComponent<T>();
        Scenes.Wire(placed, 1);
        go.SetActive(true);
        return placed;
    }

    /// <summary>The card management scene's enchant tab, once the scene is loaded: the panel is
    /// "CardManagePanel" (STEP_ENCHANT10 finds it by name), the tab's object carries the EnchantTap on the
    /// panel's card list, with the material slots given (the prefab's); the base card's effect plays a
    /// first tween, then a sprite effect whose end ends it (EnchantBasePerfomBehaviour.Start hooks index 0
    /// of each).</summary>
    public static EnchantTap EnchantTab(SubScene_CardManage scene, List<CardListUIContentCopy> matSlots)
    {
        CardManageMain panel = scene.m_CardManageMain;
        panel.name = "CardManagePanel";
        GameObject tab = panel.m_EnchantTap.gameObject;
        bool active = tab.activeSelf;
        tab.SetActive(false);
        EnchantTap tap = tab.AddComponent<EnchantTap>();
        tap.m_CardListUI = panel.m_CardListUI;
        tap.m_MatContentList = matSlots;
        GameObject effects = Engine.Placeholder("BaseEnchantEffects");
        effects.transform.parent = tab.transform;
        effects.SetActive(false);
        tap.m_BaseEnchantEffects = effects.AddComponent<EnchantBasePerfomBehaviour>();
        tap.m_BaseEnchantEffects.m_1stTweeners.Add(effects.AddComponent<TweenScale>());
        GameObject second = Engine.Placeholder("Effect");
        second.transform.parent = effects.transform;
        tap.m_BaseEnchantEffects.m_2ndEffects.Add(second.AddComponent<UISpriteAnimationInstant>());
        effects.SetActive(true);
        Scenes.Wire(tap, 1);
        tab.SetActive(active);
        return tap;
    }
}
