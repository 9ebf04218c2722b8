// What the scenes' files themselves reference and the code can't do without, where the project still
// has it: a scene object's field that the scene points at an asset kept in Resources, or an array of
// scene objects whose number the code declares. Everything else stays a blank placeholder (Scenes.Wire).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneAssets
{
    /// <summary>"Class.field" to the Resources path of the asset the scene points it at.</summary>
    public static readonly Dictionary<string, string> Assets = new Dictionary<string, string>
    {
        // The patch scene's pre-load texts and heroines: the same tables DBManager.LoadUpdateSceneXml reads.
        { "UpdatePatchManager.m_PreLoadXMLText", "DB/UpdateTexts" },
        { "UpdatePatchManager.m_PreLoadXMLHeroin", "DB/Updateheroins" },
    };

    /// <summary>"Class.field" of a scene object array to the constant of that class that gives its length.</summary>
    public static readonly Dictionary<string, string> Counts = new Dictionary<string, string>
    {
        // One image per loading tip.
        { "Loading.m_arImageTipObjects", "LOADING_TIP_COUNT" },
    };

    /// <summary>"Class.field" of a scene object that the scene keeps hidden until the code opens it
    /// (a box that no code of the scene hides at its start, yet opened only on demand).</summary>
    public static readonly HashSet<string> Hidden = new HashSet<string>
    {
        // The quit/notice box of the back-key manager: opened by OpenQuitMsgBox and the hack notices only.
        "AppBackButtonManager.MsgBoxNotice",
        // The patch scene's CDN/server choice box: opened by Open only, and waited on until it closes.
        "UpdatePatchManager.m_MsgBoxOption",
    };

    /// <summary>The value the scene gives this field, or null when the scene data isn't known here.</summary>
    public static object Find(FieldInfo f, Func<Type, string, object> placeholder)
    {
        string key = f.DeclaringType.Name + "." + f.Name;
        if (Assets.TryGetValue(key, out string path)) return Resources.Load(path, f.FieldType);
        if (Counts.TryGetValue(key, out string constant) && f.FieldType.IsArray)
        {
            int n = Convert.ToInt32(f.DeclaringType.GetField(constant).GetValue(null));
            Array items = Array.CreateInstance(f.FieldType.GetElementType(), n);
            for (int i = 0; i < n; i++) items.SetValue(placeholder(f.FieldType.GetElementType(), f.Name + i), i);
            return items;
        }
        return null;
    }
}
