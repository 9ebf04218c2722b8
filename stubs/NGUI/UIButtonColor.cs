// Stand-in for NGUI's UIButtonColor: tints its target widget (tweenTarget) while it is pressed
// and gives it back its own colour on release.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    [SerializeField] Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

    protected Color mColor;
    protected bool mStarted;

    protected void Init()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        mColor = w != null ? w.color : Color.white;
    }

    protected virtual void Start() { Init(); }

    protected void SetTargetColor(Color c)
    {
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = c;
    }

    /// <summary>Non-stock public: the press handler (a release puts back the normal colour).</summary>
    public virtual void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Init();
        SetTargetColor(isPressed ? pressed : mColor);
    }
}
