// Part of the host (the login scene's objects and the account's prefabs): where the title screen's tap
// goes, and the duplicate-login popup prefab (Resources/Prefab/DupLoginPopup) with its script and parts.
using System.Runtime.CompilerServices;
using UnityEngine;

static class AccountNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The title screen's button sends its message, OnClickScreen (EnableLoginBtn renames it OnClickGuest,
        // LoginManager.cs:420), to the LoginManager's object.
        SceneAssets.Layout("LoginManager", c =>
        {
            SceneAssets.Message(((LoginManager)c).m_ScreenBtnObj, c.gameObject, "OnClickScreen");
        });
        // Another login of the account can come in any scene once logged in (NetworkManager.OnRecv_SC_Dup_Login).
        Scenes.Loading += scene => DupLoginPopup();
    }

    /// <summary>The popup's prefab as its file holds it: the DupLoginPopup script, the notice that its Awake
    /// writes into Box/DescLabel, and the OK button whose message is its DupLoginOkButtonClick.</summary>
    public static void DupLoginPopup()
    {
        GameObject asset = (GameObject)Resources.Load("Prefab/DupLoginPopup");
        if (asset.GetComponents<DupLoginPopup>().Length > 0) return;
        asset.transform.Find("Box/DescLabel").GetComponent<UILabel>();
        SceneAssets.Message(asset.transform.Find("Box/OkButton").gameObject, asset, "DupLoginOkButtonClick");
        Scenes.Wire(asset.AddComponent<DupLoginPopup>(), 1);
        Prefabs.Written(asset);
    }
}
