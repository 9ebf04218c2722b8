/*
 * Persistent child singletons. Each one registers itself in SingletonBehaviourChildList, which can
 * unparent all of them through SendMessage. After a scene load, a parentless one reattaches under
 * the first P found, with local position zero and scale one.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SingletonBehaviourChildList
{
    static HashSet<MonoBehaviour> m_List = new HashSet<MonoBehaviour>();

    public static void Add(MonoBehaviour behaviour)
    {
        m_List.Add(behaviour);
    }

    public static void DetachParent()
    {
        foreach (var b in m_List)
        {
            b.SendMessage("DetachParent");
        }
    }
}

public class SingletonBehaviourChild<T, P> : MonoBehaviour where T : MonoBehaviour where P : MonoBehaviour
{
    public static T Instance { get; private set; }

    void Awake()
    {
        // Instance is the T on this same object, set when Awake runs, so it stays null before
        // then.
        Instance = GetComponent<T>();
        DontDestroyOnLoad(gameObject);

        SingletonBehaviourChildList.Add(this);
    }

    public void DetachParent()
    {
        transform.parent = null;
    }

    public void OnLevelWasLoaded(int level = 0)
    {
        if (transform.parent == null)
        {
            // If the new scene has no P, the object stays at the root.
            P p = GameObject.FindObjectOfType<P>();

            if (p != null)
            {
                SetParent(p.transform);
            }

        }
    }

    public void SetParent(Transform parent)
    {
        Transform t = transform;

        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }
}
