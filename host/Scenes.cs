// The scenes' objects, as Unity would load them from the scene files (which are not written): the
// host creates each scene's manager when the program asks for that scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>The first scene: InitManager and SplashManager, with the splash's logo tween.</summary>
    public static void LoadFirst()
    {
        new GameObject("InitManager").AddComponent<InitManager>();
        var splash = new GameObject("SplashManager");
        var logo = new GameObject("Logo");
        logo.transform.parent = splash.transform;
        TweenAlpha tween = logo.AddComponent<TweenAlpha>();
        tween.enabled = false;
        tween.from = 0f; tween.to = 1f;
        splash.AddComponent<SplashManager>().m_LogoTw = tween;
    }

    /// <summary>Each later scene's manager, by the scene's name.</summary>
    static readonly Dictionary<string, Type> s_Managers = new Dictionary<string, Type>
    {
    };

    public static void Load(string scene)
    {
        if (s_Managers.TryGetValue(scene, out Type manager))
            new GameObject(manager.Name).AddComponent(manager);
    }
}
