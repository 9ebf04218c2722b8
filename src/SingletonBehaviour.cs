/*
 * Reading Instance when none is present creates a GameObject named after T carrying a T component,
 * and Awake keeps it across scene loads.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_Instance;

    private static bool m_IsShuttingDown = false;
    public static T Instance
    {
        get
        {
            // After application quit nothing new is created, so Instance may return null.
            if (s_Instance == null && !m_IsShuttingDown)
            {
                GameObject singletonObj = new GameObject(typeof(T).Name);
                s_Instance = singletonObj.AddComponent<T>();
            }

            return s_Instance;
        }
    }

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void Init()
    {

    }

    protected void OnApplicationQuit()
    {
        m_IsShuttingDown = true;
    }


}
