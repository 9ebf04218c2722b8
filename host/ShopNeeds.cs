// Part of the host (the scenes' objects): what the scouting scene's objects carry that the gacha code
// fetches with GetComponent and uses without a check (see SceneAssets.Components), and a box the
// main scene keeps hidden.
using System.Runtime.CompilerServices;

static class ShopNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // Each tab page of the scouting panel is a GachaSceneTab (GachaScenePanel.Start).
        SceneAssets.Components["GachaScenePanel.m_RareGachaTab"] = new[] { "GachaSceneTab" };
        SceneAssets.Components["GachaScenePanel.m_FriendGachaTab"] = new[] { "GachaSceneTab" };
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
    }
}
