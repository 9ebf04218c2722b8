// Part of the host (the prefabs' objects): the story event's prefabs (Resources/Prefab/StoryEvent),
// each with the class the story code fetches from its copy and the components it uses there without a
// check; the story code probes every object under its panel with GetComponent<SP_SceneCard>(), so
// these prefabs carry only these (Prefabs.Written). And the team affection popup's answer buttons and effect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class StoryNeeds
{
    /// <summary>Prefab name (under Prefab/StoryEvent) to the components its object carries.</summary>
    public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
    {
        // SE_Title: GetComponent<SP_Title>(); StoryEventManager.SetFirstScene: its TweenAlphaGroup's onFinished.
        { "SP_Title", new[] { "SP_Title", "TweenAlphaGroup" } },
        { "SP_Background", new[] { "SP_Background" } },            // SE_Background
        { "SP_Caption", new[] { "SP_Caption" } },                  // SE_Caption
        { "SP_BGM", new[] { "SP_BGM" } },                          // SE_BGM
        { "SP_Addition", new[] { "SP_Addition" } },                // SE_Addition
        { "SP_SceneCard_L", new[] { "SP_SceneCard" } },            // SE_SceneCard.SetData on the new card
        { "SP_SceneCard_R", new[] { "SP_SceneCard" } },
        { "SP_SceneCard_C", new[] { "SP_SceneCard" } },
        // StoryEventManager.CreateTitleEffect: GetComponent<StoryEventTitleEffect>().CenterTwPos.
        { "StoryEventTitleEffect", new[] { "StoryEventTitleEffect" } },
        { "StoryEventMenu", new[] { "StoryEventMenu" } },          // its buttons' Log/Skip/Next handlers
        { "CaptionListPopup", new[] { "CaptionListPopup" } },      // StoryEventManager.LogBtnClick
        { "EffectZoom", new[] { "EffectZoom" } },                  // SetSceneEffectScreen (FORCE)
    };

    /// <summary>The main and Battle scenes play stories (before a match, after its result).</summary>
    [ModuleInitializer]
    internal static void Add()
    {
        Scenes.Loading += scene => { if (scene == "main" || scene == "Battle") Load(); };
        // The team affection popup's answer buttons (BattleTeamAffectionPopup.arBtns): each messages its
        // own ButtonClick, which nothing else calls, through its UIButtonMessage (SendTeamAffectionResult
        // turns it off); its collider is off until its scale tween ends (EnableBtns, EndTweenScale).
        SceneAssets.Layout("CBattleTeamAffectionBtn", c =>
        {
            UIButtonMessage click = c.GetComponents<UIButtonMessage>().FirstOrDefault() ?? c.gameObject.AddComponent<UIButtonMessage>();
            click.target = c.gameObject;
            click.functionName = "ButtonClick";
            (c.GetComponents<BoxCollider>().FirstOrDefault() ?? c.gameObject.AddComponent<BoxCollider>()).enabled = false;
        });
        // The popup's effect (TeamAffectionEffect.StartFallingHeart): its falling hearts, hidden until played, each
        // falling by its TweenTransform (whose end counts it: the last starts the main heart) and fading by its
        // TweenAlpha, under a turning parent (Tween360Rotation).
        SceneAssets.Layout("TeamAffectionEffect", c =>
        {
            var effect = (TeamAffectionEffect)c;
            if (effect.m_FallingHearts.Count > 0) return;
            GameObject heart = Scenes.Placed<TweenTransform>("Heart", Scenes.Placed<Tween360Rotation>("FallingHeart", c.transform).transform, typeof(TweenAlpha)).gameObject;
            heart.SetActive(false);
            effect.m_FallingHearts.Add(heart);
        });
    }

    /// <summary>Puts the components on the loaded prefabs (as the prefab files hold them).</summary>
    public static void Load()
    {
        Put("Prefab/StoryEvent/", Prefabs, (name, asset) => UnityEngine.Prefabs.Written(asset));
        // SP_Caption.SetData hides LabelCaption and enables WriterEffect to reveal it: the typewriter
        // sits on the caption label's object (it types its own UILabel).
        SP_Caption caption = ((GameObject)Resources.Load("Prefab/StoryEvent/SP_Caption")).GetComponent<SP_Caption>();
        if (caption.WriterEffect.gameObject != caption.LabelCaption.gameObject) caption.WriterEffect = caption.LabelCaption.gameObject.AddComponent<TypewriterEffect>();
    }

    /// <summary>Puts a prefab table's components on its loaded prefabs under the folder (as the prefab
    /// files hold them), then hands each prefab (by its table name) to then.</summary>
    public static void Put(string folder, Dictionary<string, string[]> prefabs, Action<string, GameObject> then)
    {
        foreach (KeyValuePair<string, string[]> p in prefabs)
        {
            GameObject asset = (GameObject)Resources.Load(folder + p.Key);
            foreach (string name in p.Value)
            {
                Type t = Type.GetType(name + ", Assembly-CSharp") ?? Type.GetType(name + ", Stubs");
                if (asset.GetComponent(t) == null) Scenes.Wire(asset.AddComponent(t), 1);
            }
            then(p.Key, asset);
        }
    }
}
