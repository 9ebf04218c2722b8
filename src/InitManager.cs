using UnityEngine;

public class InitManager : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once when loaded, before any Start runs.
    /// </summary>
    private void Awake()
    {
        // The managers kept across scenes that set their Instance only in their own Awake.
        new GameObject("CSoundManager").AddComponent<CSoundManager>();
        new GameObject("AppBackButtonManager").AddComponent<AppBackButtonManager>();
    }
}
