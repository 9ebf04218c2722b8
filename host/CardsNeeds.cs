// Part of the host (the scenes' objects): what the card management prefabs' objects carry that the
// card code fetches with GetComponent and uses without a check (see SceneAssets.Components).
using System.Runtime.CompilerServices;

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
    }
}
