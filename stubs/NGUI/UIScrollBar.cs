// Stand-in for NGUI's UIScrollBar: keeps its scroll value (0..1), bar size (0..1) and alpha, and
// calls onChange when the value or size changes.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);

    public OnScrollBarChange onChange;

    [SerializeField] float mScroll;
    [SerializeField] float mSize = 1f;
    [SerializeField] float mAlpha = 1f;

    public float scrollValue
    {
        get { return mScroll; }
        set { float v = Mathf.Clamp01(value); if (v != mScroll) { mScroll = v; Changed(); } }
    }

    public float barSize
    {
        get { return mSize; }
        set { float v = Mathf.Clamp01(value); if (v != mSize) { mSize = v; Changed(); } }
    }

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = Mathf.Clamp01(value);
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = mAlpha;
        }
    }

    void Changed() { if (onChange != null) onChange(this); }
}
