/*
 * Builds the single T for each closed type on first access, allowing a non-public parameterless
 * constructor.
 */
using UnityEngine;

public class Singleton<T>
{
    public static T Instance
    {
        get;
        private set;
    }

    static Singleton()
    {
        Instance = (T)System.Activator.CreateInstance(typeof(T), true);
    }
}
