// What the main scene and the card management scene hold for the tutorial (the scene files are not
// written): the components the tutorial's code fetches and uses without a check (the card management
// scene's tabs: host/CardsNeeds.cs).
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
