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

    /// <summary>The management scene's trainer slot, once the scene is loaded: the main trainer (TR) slot reporting
    /// to the ManagementMain (STEP_MANAGER11 reads m_TrainerSlot; ManagementMain.OnClickSlot takes only the TR slot
    /// during the tutorial; ManagerSlotBehaviour reports (m_Position, m_Type) to m_ParentBehaviour).</summary>
    public static ManagerSlotBehaviour TrainerSlot(ManagementMain management)
    {
        ManagerSlotBehaviour slot = management.m_TrainerSlot;
        slot.m_Position = eChPosition.TR;
        slot.m_Type = eManagerType.MAIN;
        slot.m_ParentBehaviour = management;
        slot.Refresh();
        return slot;
    }
}
