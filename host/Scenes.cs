// The scenes' objects, as Unity would load them from the scene files (which are not written): the
// host creates each scene's manager when the program asks for that scene. A serialized field that the
// scene would have wired (a public or [SerializeField] field of an engine or UI type) and that is still
// empty gets a blank placeholder object of its type, as missing art does; Unity's serializer also never
// leaves a serialized array, list or string null. Nothing of the layout is made up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>Each scene's manager class (in Assembly-CSharp), by the scene's name.</summary>
    public static readonly Dictionary<string, string> Managers = new Dictionary<string, string>
    {
        { "UpdatePatch", "UpdatePatchManager" }, { "loading", "Loading" }, { "Login", "LoginManager" },
        { "main", "MenuMain" }, { "Battle", "BattleSceneManager" },
        { "mail", "SubScene_Mail" }, { "collection", "SubScene_Collection" }, { "transfer_market", "SubScene_TransferMarket" },
        { "friend", "SubScene_Friend" }, { "profile", "SubScene_Profile" }, { "sponsor", "SubScene_Sponsor" },
        { "management", "SubScene_Management" }, { "management_selection", "SubScene_ManagementSelection" },
        { "allstar", "SubScene_AllStar" }, { "CardManage", "SubScene_CardManage" }, { "Gacha", "SubScene_Gacha" },
        { "team_preview", "SubScene_TeamPreview" }, { "purchase_package", "SubScene_PurchasePackage" },
        { "package_bonus", "SubScene_BonusPackage" }, { "package_monthly", "SubScene_MonthlyPackage" },
        { "package_daily", "SubScene_DailyPackage" }, { "package_1year", "SubScene_1YearPackage" }, { "pvp", "SubScene_PVP" },
        { "special_schedule", "SubScene_SpecialSchedule" }, { "matchinfo", "SubScene_MatchInfo" }, { "vip_store", "SubScene_VipStore" },
    };

    /// <summary>The other objects of a scene that its code reaches through their static Instance (set in
    /// their Awake), created with the scene's manager.</summary>
    public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
    {
        { "Battle", new[] { "BackGroundPanelManager", "BackBarPanelManager", "CardPanelManager", "BattlePanelManager",
            "CommandPanelManager", "PopupPanelManager", "BattlePlayManager", "SWFPanelManager", "BattleSkillManager",
            "BattleAIManager", "BattleAutoAIManager", "BattleLogManager", "SkillPanelManager", "MsgBoxManager" } },
    };

    /// <summary>The first scene: InitManager and SplashManager, with the splash's logo tween.</summary>
    public static void LoadFirst()
    {
        Register();
        Create(typeof(InitManager));
        Create(typeof(SplashManager));
    }

    /// <summary>Plays Unity's part for the engine stand-in: scene loads, and placeholders filled as scene objects are.</summary>
    public static void Register()
    {
        Engine.SceneLoader = Load;
        Engine.PlaceholderAdded = c => { Wire(c, s_Depth + 1); SceneAssets.Added(c); };
    }

    /// <summary>Called with the scene's name before a scene is loaded (the prefabs a scene's code reads).</summary>
    public static event Action<string> Loading;

    /// <summary>Loads a scene the program asked for: its manager, with its fields wired.</summary>
    public static void Load(string scene)
    {
        Loading?.Invoke(scene);
        Type type = Managers.TryGetValue(scene, out string name) ? Type.GetType(name + ", Assembly-CSharp") : null;
        if (type == null) { Console.WriteLine("[Host] scene " + scene + ": no manager in the build"); return; }
        if (SceneObjects.TryGetValue(scene, out string[] objects))
            foreach (string o in objects)
            {
                Type t = Type.GetType(o + ", Assembly-CSharp");
                if (t != null && UnityEngine.Object.FindObjectOfType(t) == null) Create(t);
            }
        Create(type);
    }

    /// <summary>Creates a scene object as Unity loads one: fields are filled before Awake runs.</summary>
    public static Component Create(Type type)
    {
        var before = new HashSet<MonoBehaviour>(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
        // A scene object whose layout (the children its code finds by name) stands blank, as placeholders do.
        var go = SceneAssets.Blank.Contains(type.Name) ? Engine.Placeholder(type.Name) : new GameObject(type.Name);
        go.SetActive(false);
        Component c = go.AddComponent(type);
        Wire(c, 0);
        // A sub-scene's objects have woken as the scene loads before its manager's Awake shows them (SubScene.Awake calls OnLoad).
        if (c is SubScene) foreach (Transform child in go.transform) { child.parent = null; child.parent = go.transform; }
        go.SetActive(true);
        // What the scene object made in its Awake stands in the scene too (e.g. InitManager's managers).
        foreach (MonoBehaviour made in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (!before.Contains(made) && made.GetType().Assembly == type.Assembly) Wire(made, 0);
        return c;
    }

    static readonly HashSet<Component> s_Wired = new HashSet<Component>();
    static int s_Depth;

    /// <summary>Fills the component's empty serialized fields; project components placed here are wired in turn.</summary>
    public static void Wire(Component c, int depth)
    {
        if (depth > 3 || !s_Wired.Add(c)) return;
        int outer = s_Depth;
        s_Depth = depth;
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                if (f.GetValue(c) is Array slots && !(slots is string[]))
                {
                    // A serialized array the code sized: its empty slots are objects the scene fills.
                    for (int i = 0; i < slots.Length; i++)
                        if (slots.GetValue(i) == null) slots.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, c, depth), i);
                    continue;
                }
                string key = f.DeclaringType.Name + "." + f.Name;
                if (SceneAssets.Values.TryGetValue(key, out object set)) { f.SetValue(c, set); continue; }
                if (f.GetValue(c) != null) continue;
                object value = SceneAssets.Find(f, (t, n) => Placeholder(t, n, c, depth)) ??
                    (SceneAssets.OnOwner.Contains(key) ? c.gameObject.AddComponent(f.FieldType) : Placeholder(f.FieldType, f.Name, c, depth));
                if (value != null) f.SetValue(c, value);
                // A project component on the owner's own object is wired in turn, as a placeholder's is.
                if (SceneAssets.OnOwner.Contains(key) && value is Component owned && owned.GetType().Assembly == c.GetType().Assembly) Wire(owned, depth + 1);
                SceneAssets.Placed(f, value, c);
            }
        SceneAssets.LayOut(c);
        s_Depth = outer;
    }

    static int s_Placing;

    /// <summary>An object of a scene's or prefab's layout (a slot of a page its code walks, a tween it indexes) under the
    /// parent, inactive while its components are added, each wired as the prefab's own object is: from the top, so that
    /// it stands whole. What a layout places while such an object is being wired goes one level below that layout's
    /// object, as a placeholder does: an object that points back at its layout's class (the card info popup's stone
    /// slot, SpiritStoneSlotBehaviour.m_Parent) gets a blank one that lays out its objects again, and that chain ends
    /// at the depth limit.</summary>
    public static T Placed<T>(string name, Transform parent, params Type[] also) where T : Component
    {
        GameObject go = Engine.Placeholder(name);
        go.transform.parent = parent;
        go.SetActive(false);
        Action<Component> added = Engine.PlaceholderAdded;
        Engine.PlaceholderAdded = null;
        var made = new List<Component>();
        foreach (Type t in also) made.Add(go.AddComponent(t));
        T placed = go.AddComponent<T>();
        made.Add(placed);
        Engine.PlaceholderAdded = added;
        int depth = s_Placing == 0 ? 1 : s_Depth + 1;
        s_Placing++;
        try { foreach (Component c in made) { Wire(c, depth); SceneAssets.Added(c); } }
        finally { s_Placing--; }
        go.SetActive(true);
        return placed;
    }

    static object Placeholder(Type type, string name, Component owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type == typeof(GameObject)) return Child(name, owner).gameObject;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            // Wired while inactive, as a scene object's fields are filled before its Awake and OnEnable.
            GameObject go = Child(name, owner).gameObject;
            go.SetActive(false);
            Component placed = go.AddComponent(type);
            if (type.Assembly == owner.GetType().Assembly) Wire(placed, depth + 1);
            go.SetActive(true);
            return placed;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    static Transform Child(string name, Component owner)
    {
        GameObject go = Engine.Placeholder(name);
        go.transform.parent = owner.transform;
        return go.transform;
    }

    /// <summary>Forgets what was wired (with Engine.Reset, a new run of the program).</summary>
    public static void Reset() { s_Wired.Clear(); }
}
