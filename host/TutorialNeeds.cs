// What the main scene and the card management scene hold for the tutorial (the scene files are not
// written), added to the host's tables when the host starts: the components the tutorial's code
// fetches and uses without a check, and the names it finds the scenes' objects by.
using System.Runtime.CompilerServices;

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
        // The formation tab's object carries the FormationTap (SubScene_CardManage.SetPVPTeamFormatiton:
        // m_FormationTap.GetComponent<FormationTap>()).
        SceneAssets.Components["CardManageMain.m_FormationTap"] = new[] { "FormationTap" };
        // The card list's sort button shows its category on its label (CardListUI.RefreshSortCategoryBtn).
        SceneAssets.Components["CardListUI.m_SortCategoryBtn"] = new[] { "UILabel" };
    }

    /// <summary>The names the card management scene gives its objects, by which the tutorial's steps
    /// find them: "SubScene_CardManage/CardManagePanel" holds the CardManageMain and
    /// "CardManagePanel/FormationTap" the formation tab (STEP_FORMAION8, STEP_FORMAION13/14, STEP_ENCHANT10).</summary>
    public static void Name(SubScene_CardManage scene)
    {
        scene.m_CardManageMain.name = "CardManagePanel";
        scene.m_CardManageMain.m_FormationTap.name = "FormationTap";
    }
}
