// Part of the host (the prefabs' objects): what the match end's popups, loaded from their prefabs
// (Resources.Load, not written), carry that the code takes without a check - the popup's own script
// where nothing fetches it, the tweens its code indexes (a list left empty would index nothing) and
// what it keeps hidden until the code shows it; the same for the main scene's league opening. Nothing
// else of the layout is made up: the rest stands blank.
using System.Runtime.CompilerServices;
using UnityEngine;

public static class MatchEndNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The Battle scene's end opens these prefabs' popups: the host readies them as it loads the scene.
        Scenes.Loading += scene => { if (scene == "Battle") Load(); };
        // The league opening (a copy of MenuMain.LeagueOpenEffectPrefab): stage 0 and stage 1 each end
        // with their CListTween's end (EndListTween), each playing a tween; stage 1's scales the chapter
        // row (m_ListTWeenScaleChapter).
        SceneAssets.ListTweens["LeagueOpenEffect.m_ListTweenEffectHill"] = new[] { "TweenAlpha" };
        SceneAssets.ListTweens["LeagueOpenEffect.m_ListTWeenScaleChapter"] = new[] { "TweenScale" };
        // The fragments' scale ends the whole effect (InitStage2): it is one of the fragments, which
        // stage 2 shows last.
        SceneAssets.Under["LeagueOpenEffect.m_TwScaleFragment"] = "m_GroupFragments";
    }

    static Object s_Readied;

    /// <summary>Gives the loaded prefabs (kept until Engine.Reset) what the code reads of them.</summary>
    static void Load()
    {
        // BattleResultPopup.ProcEffectReslut waits on TwPosList[0], [1] and [2] of the MVP mark's
        // CListTweenPosition (the mark moves in, flashes, and shows the MVP ring).
        GameObject result = Prefab("Prefab/Battle_New/BattleResultPopup");
        if (result == s_Readied) return;             // readied at the scene's last load
        s_Readied = result;
        GameObject mvp = result.transform.Find("Effect/MVPEffect/MoveObject/MVP").gameObject;
        CListTweenPosition moves = Add<CListTweenPosition>(mvp);
        for (int i = 0; i < 3; i++) moves.TwPosList.Add(Tween<TweenPosition>(mvp));

        // PopupPanelManager.TransformClear shows the prefab and never fetches its BattleClearPopup.
        // The asset stands inactive (ShowClearPopup shows each copy), so that its objects placed here
        // don't play in the scene as a copy would.
        GameObject clearAsset = Prefab("Prefab/Battle_New/BattleClearPopup");
        clearAsset.SetActive(false);
        BattleClearPopup clear = Add<BattleClearPopup>(clearAsset);
        // Its panel opens when its numbers are set (SetShowPopupInfo); a click before finds it closed.
        clear.ParentClearPopup.gameObject.SetActive(false);
        foreach (BattleClearCardContent content in clear.CardContentsPanel.m_CardContents)
        {
            // A card's "+exp" shows when its perform starts (StartPerform); its fade then fills the gauge.
            content.m_ExpLabel.gameObject.SetActive(false);
            // Its card cell's own objects (past the depth the host wires).
            GameObject cell = content.m_CardContent.gameObject;
            Object.DestroyImmediate(content.m_CardContent);
            content.m_CardContent = Add<CardListUIContent>(cell);
        }
        // The rank-up effect is hidden until StartEffect shows it (OnEndClose hides it again).
        RankUpEffect rankUp = clear.RankUpEff;
        rankUp.gameObject.SetActive(false);
        // RankUpEffect.Init takes each part's tweens by index (GetComponents): the background scales
        // in [0] and out [1] and fades; the lights turn; each text moves in [0], slides [1], out [2];
        // the rank number scales in [0] and out [1], fades and colours.
        Tween<TweenScale>(rankUp.m_BgObj); Tween<TweenScale>(rankUp.m_BgObj); Tween<TweenAlpha>(rankUp.m_BgObj);
        Tween<Tween360Rotation>(rankUp.m_LightsObj);
        for (int i = 0; i < 3; i++) { Tween<TweenPosition>(rankUp.m_RankTxtObj); Tween<TweenPosition>(rankUp.m_UpTxtObj); }
        Tween<TweenScale>(rankUp.m_RankLabelObj); Tween<TweenScale>(rankUp.m_RankLabelObj);
        Tween<TweenAlpha>(rankUp.m_RankLabelObj); Tween<TweenColor>(rankUp.m_RankLabelObj);

        // The lose popup's "don't show again" box tells the popup (BattleLosePopup.OnActivate saves it).
        GameObject loseAsset = Prefab("Prefab/Battle_New/BattleLosePopup");
        loseAsset.SetActive(false);                  // ShowBattleLosePopup shows each copy
        BattleLosePopup lose = Add<BattleLosePopup>(loseAsset);
        lose.m_DontShowBtn.eventReceiver = loseAsset;
    }

    static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }

    /// <summary>The prefab's script, with its serialized fields wired as the host wires a scene object's.</summary>
    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Scenes.Wire(c, 1);
        return c;
    }

    /// <summary>A tween of the prefab, idle until the code plays it.</summary>
    static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }
}
