// Part of the host (the scenes' objects): what the scouting scene's objects carry that the gacha code
// fetches with GetComponent and uses without a check (see SceneAssets.Components).
using System.Runtime.CompilerServices;

static class ShopNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // Each tab page of the scouting panel is a GachaSceneTab (GachaScenePanel.Start).
        SceneAssets.Components["GachaScenePanel.m_RareGachaTab"] = new[] { "GachaSceneTab" };
        SceneAssets.Components["GachaScenePanel.m_FriendGachaTab"] = new[] { "GachaSceneTab" };
    }
}
