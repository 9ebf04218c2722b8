// Stand-in for NGUI's UICamera: the event system that turns touches into OnPress / OnClick / OnDrag
// messages on the touched object. Nothing is ray-cast here: a host "touches" an object directly
// with UICamera.Press / UICamera.Click / UICamera.Drag, which send the same messages NGUI would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    /// <summary>One touch (or the mouse): what it pressed and whether its release still clicks.</summary>
    public class MouseOrTouch
    {
        public GameObject pressed;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    static Camera mMainCamera;

    /// <summary>The touch being handled while messages are sent (null between touches).</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>The camera that draws the UI: the first UICamera's camera, else the first camera.</summary>
    public static Camera mainCamera
    {
        get
        {
            if (mMainCamera != null) return mMainCamera;
            UICamera ui = FindObjectOfType<UICamera>();
            Camera cam = ui != null ? ui.GetComponent<Camera>() : null;
            return cam != null ? cam : FindObjectOfType<Camera>();
        }
        set { mMainCamera = value; }
    }

    /// <summary>Whether a touch reaches the object: it is active and its collider (if any) is enabled.</summary>
    static bool Touchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    static MouseOrTouch mTouch = new MouseOrTouch();

    /// <summary>Host: presses (true) or releases (false) the object; a release on the pressed object clicks it unless the click was cancelled meanwhile. Returns whether it clicked.</summary>
    public static bool Press(GameObject go, bool pressed)
    {
        if (pressed)
        {
            if (!Touchable(go)) return false;
            mTouch = new MouseOrTouch { pressed = go };
            currentTouch = mTouch;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            currentTouch = null;
            return false;
        }
        MouseOrTouch touch = mTouch;
        currentTouch = touch;
        GameObject target = touch.pressed;
        bool clicked = false;
        if (target != null)
        {
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (target == go && touch.clickNotification != ClickNotification.None && Touchable(go))
            {
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                clicked = true;
            }
        }
        touch.pressed = null;
        currentTouch = null;
        return clicked;
    }

    /// <summary>Host: a tap on the object (press, then release on it). Returns whether it clicked.</summary>
    public static bool Click(GameObject go)
    {
        if (!Touchable(go)) return false;
        Press(go, true);
        return Press(go, false);
    }

    /// <summary>Host: drags the pressed object by delta (pixels); a drag stops the release from clicking.</summary>
    public static void Drag(Vector2 delta)
    {
        if (mTouch.pressed == null) return;
        mTouch.clickNotification = ClickNotification.None;
        currentTouch = mTouch;
        mTouch.pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
    }
}
