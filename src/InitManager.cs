using UnityEngine;

public class InitManager : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once when loaded, before any Start runs.
    /// </summary>
    private void Awake()
    {
    }
}
