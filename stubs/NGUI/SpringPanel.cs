// Stand-in for NGUI's SpringPanel: eases a panel's object to a target local position (the panel's
// clip rectangle moving the other way, so the view scrolls), then calls onFinished and stops.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    Vector3 target = Vector3.zero;
    float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;
    UIDraggablePanel mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIDraggablePanel>();
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        float t = 1f - Mathf.Exp(-strength * Time.deltaTime);
        Vector3 after = Vector3.Lerp(before, target, t);
        bool done = (after - target).magnitude < 0.01f;
        if (done) after = target;
        Vector3 offset = after - before;
        transform.localPosition = after;
        if (mPanel != null)
        {
            Vector4 cr = mPanel.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipRange = cr;
        }
        if (mDrag != null) mDrag.UpdateScrollbars(false);
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
