// What the main scene holds for the tutorial (the scene file is not written), added to the host's
// tables when the host starts: the components the tutorial's code fetches and uses without a check.
using System.Runtime.CompilerServices;

static class TutorialNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The main UI's anchor: TutorialManager.AttachNGUIAnchor puts the tutorial under the first
        // active UIAnchor, and its steps find the sub-scenes loaded under MenuMain.AnchorTrans
        // (CardManageSubMenu: LoadSubScene(CARDMANAGE, AnchorTrans)) through that parent
        // (STEP_FORMAION8: TutorialManager.Instance.transform.parent.Find("SubScene_CardManage")).
        SceneAssets.Components["MenuMain.AnchorTrans"] = new[] { "UIAnchor" };
    }
}
