// Stand-in for NGUI's UIRoot: the top of a UI tree. It scales itself so that manualHeight virtual
// pixels fill the screen's height (2 / activeHeight, the camera's view being 2 units high), and
// Broadcast sends a message to every object under every root. HeightRate and Scale are this
// copy's own.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    [SerializeField] int manualHeight = 720;

    /// <summary>Height of the screen in virtual pixels.</summary>
    public int activeHeight { get { return Mathf.Max(2, manualHeight); } }

    /// <summary>Non-stock: real screen pixels per virtual pixel.</summary>
    public float HeightRate { get { return (float)Screen.height / activeHeight; } }

    /// <summary>Non-stock: the scale the root gives its tree.</summary>
    public float Scale { get { return 2f / activeHeight; } }

    void Start() { Apply(); }
    void Update() { Apply(); }

    void Apply()
    {
        float s = Scale;
        Vector3 ls = transform.localScale;
        if (ls.x != s || ls.y != s || ls.z != s) transform.localScale = new Vector3(s, s, s);
    }

    /// <summary>Sends the message to every object under every active root.</summary>
    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in FindObjectsOfType<UIRoot>())
            root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }
}
