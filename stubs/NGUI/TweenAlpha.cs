// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget (or panel) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    UIPanel mPanel;
    bool mCached;

    void Cache()
    {
        if (mCached && (mWidget != null || mPanel != null)) return;
        mCached = true;
        mWidget = GetComponent<UIWidget>();
        mPanel = mWidget == null ? GetComponent<UIPanel>() : null;
        if (mWidget == null && mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
    }

    public float alpha
    {
        get { Cache(); return mWidget != null ? mWidget.alpha : mPanel != null ? mPanel.alpha : mValue; }
        set { Cache(); mValue = value; if (mWidget != null) mWidget.alpha = value; else if (mPanel != null) mPanel.alpha = value; }
    }
    float mValue = 1f;

    protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
