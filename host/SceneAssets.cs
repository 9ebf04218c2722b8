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
        // The login scene's boxes: each opened by its Open only.
        "LoginManager.m_InputBox", "LoginManager.m_ErrorBox", "LoginManager.m_2BtnBox", "LoginManager.m_hubBtnBox",
    };

    /// <summary>"Class.field" of a scene object to the components the code fetches from it and uses
    /// without a check (GetComponent&lt;T&gt;()), so the scene's object carries them.</summary>
    public static readonly Dictionary<string, string[]> Components = new Dictionary<string, string[]>
    {
        // The login scene's logo animation (LoginManager.Start) and login buttons (EnableLoginBtn).
        { "LoginManager.SprLogo01", new[] { "TweenPosition" } },
        { "LoginManager.SprEffectLogo01", new[] { "CListTween" } },
        { "LoginManager.m_LoginBtns", new[] { "TweenAlpha" } },
        { "LoginManager.m_ScreenBtnObj", new[] { "UIButtonMessage" } },
        // The patch scene's maintenance notice prefab (AppBackButtonManager.ShowServerStopPopup).
        { "UpdatePatchManager.m_MaintenanceNotice", new[] { "MaintenanceNotice" } },
    };

    /// <summary>"Class.field" of a scene object to the named children the code finds under it and uses
    /// without a check (transform.Find(name).GetComponent&lt;T&gt;()): child name and component.</summary>
    public static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>
    {
        // The quit box's buttons show their texts on a "Label" child (MsgBoxExit.OnEnable).
        { "MsgBoxExit.BtnExit", new[] { "Label", "UILabel" } },
        { "MsgBoxExit.BtnCancel", new[] { "Label", "UILabel" } },
        { "MsgBoxExit.BtnMore", new[] { "Label", "UILabel" } },
    };

    /// <summary>Scene objects whose children, found by name, are the scene's layout: they stand as blank
    /// placeholders (created on demand); the slots the code walks are in Slots.</summary>
    public static readonly HashSet<string> Blank = new HashSet<string>();

    /// <summary>"Class.field" of a component that the scene puts on the owner's own object (the code reaches
    /// that object through the component), not on an object of its own.</summary>
    public static readonly HashSet<string> OnOwner = new HashSet<string>();

    /// <summary>"Class.field" of a scene object to the child of the owner it stands under (the code shows
    /// or hides it through that child).</summary>
    public static readonly Dictionary<string, string> Under = new Dictionary<string, string>();

    /// <summary>"Class.field" of a scene object to the tweens its CListTween plays, in order, as the code
    /// indexes and casts them (an empty list would play nothing and never end).</summary>
    public static readonly Dictionary<string, string[]> ListTweens = new Dictionary<string, string[]>();

    /// <summary>"Class" of a scene object to the named children it walks as slots (each child's path and
    /// the components the code fetches from it).</summary>
    public static readonly Dictionary<string, Func<Component, IEnumerable<KeyValuePair<string, string>>>> Slots =
        new Dictionary<string, Func<Component, IEnumerable<KeyValuePair<string, string>>>>();

    static readonly Dictionary<string, Action<Component>> s_Layouts = new Dictionary<string, Action<Component>>();

    /// <summary>Adds to what a class's scene or prefab lays out about its object, as the code declares it
    /// (the slots of a list it pages through, the class on a child it asks for), after what another part
    /// added for that class: applied when the host wires the object, each time the program loads it,
    /// before its Awake.</summary>
    public static void Layout(string cls, Action<Component> layout)
    {
        s_Layouts[cls] = s_Layouts.TryGetValue(cls, out Action<Component> before) ? c => { before(c); layout(c); } : layout;
    }

    /// <summary>Lays out the object as its class's scene or prefab does (Layout).</summary>
    public static void LayOut(Component c)
    {
        if (s_Layouts.TryGetValue(c.GetType().Name, out Action<Component> layout)) layout(c);
    }

    /// <summary>The object is a button whose UIButtonMessage sends the handler's name to the target, as the
    /// scene sets its button.</summary>
    public static void Message(GameObject button, GameObject target, string handler)
    {
        UIButtonMessage message = button.GetComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = handler;
    }

    /// <summary>"Class.field" of a plain serialized value to the value the scene sets.</summary>
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        // The login scene logs in through the game server (an online game): NetworkManager.IsActivated.
        { "LoginManager.m_IsOnline", true },
    };

    /// <summary>After the host placed an object in this field: adds what the scene's object carries, or hides it.</summary>
    public static void Placed(FieldInfo f, object value, Component owner)
    {
        string key = f.DeclaringType.Name + "." + f.Name;
        GameObject go = value is Component c ? c.gameObject : value as GameObject;
        if (go == null) return;
        if (Under.TryGetValue(key, out string parent)) go.transform.parent = owner.transform.Find(parent);
        if (Components.TryGetValue(key, out string[] types))
            foreach (string name in types)
            {
                Type t = Type.GetType(name + ", Assembly-CSharp") ?? Type.GetType(name + ", Stubs");
                if (t != null && go.GetComponent(t) == null) Scenes.Wire(go.AddComponent(t), 1);
            }
        if (Children.TryGetValue(key, out string[] child) && go.transform.Find(child[0]) == null)
        {
            var made = new GameObject(child[0]);
            made.transform.parent = go.transform;
            made.AddComponent(Type.GetType(child[1] + ", Stubs"));
        }
        if (ListTweens.TryGetValue(key, out string[] tweens))
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            CListTween list = go.GetComponent<CListTween>() ?? go.AddComponent<CListTween>();
            foreach (string name in tweens) list.TweenList.Add((UITweener)go.AddComponent(Type.GetType(name + ", Stubs")));
            go.SetActive(active);
        }
        if (Hidden.Contains(key)) go.SetActive(false);
    }

    static UIAtlas s_BlankAtlas;

    /// <summary>After a component was added to a blank placeholder: an atlas draws blank art (a blank
    /// texture), a sprite draws from a blank atlas of two blank frames (so that a sprite animation plays
    /// its cycle and ends); a button tints its own object; a scene object's slots are laid out.</summary>
    public static void Added(Component c)
    {
        if (c is UIAtlas atlas && atlas.spriteMaterial == null)
            atlas.spriteMaterial = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) };   // blank art
        if (c is UISprite sprite && sprite.atlas == null)
        {
            // One blank atlas serves every blank sprite of a run of the program.
            if (s_BlankAtlas == null)
            {
                s_BlankAtlas = Engine.Placeholder("BlankAtlas").AddComponent<UIAtlas>();
                UnityEngine.Object.DontDestroyOnLoad(s_BlankAtlas.gameObject);
                s_BlankAtlas.spriteList.Add(new UIAtlas.Sprite { name = "0" });
                s_BlankAtlas.spriteList.Add(new UIAtlas.Sprite { name = "1" });
            }
            sprite.atlas = s_BlankAtlas;
        }
        // A scene's button tints its own object unless the scene names another (UIButtonColor.tweenTarget).
        if (c is UIButtonColor button && button.tweenTarget == null) button.tweenTarget = c.gameObject;
        if (Slots.TryGetValue(c.GetType().Name, out var slots))
            foreach (KeyValuePair<string, string> slot in slots(c))
                c.transform.Find(slot.Key).GetComponent(Type.GetType(slot.Value + ", Assembly-CSharp"));
    }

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
