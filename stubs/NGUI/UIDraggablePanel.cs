// Stand-in for NGUI's UIDraggablePanel: scrolls a clipped panel's content. Moving the content
// moves the panel's object one way and its clip rectangle the other, so the view stays put while
// the content passes under it. Drags (from UIDragPanelContents) move it along `scale`, a release
// lets momentum run out, springs the content back inside the view and calls onDragFinished;
// SetDragAmount places the view at a fraction of the content, and the scroll bars follow (and
// lead) it. OriginPos / OriginCr / ResetPositionOrigin / ResetClipRangeOrigin are this copy's own:
// the place the panel started from, and going back to it.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public delegate void OnDragFinished();

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public Vector3 scale = Vector3.one;
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;
    public OnDragFinished onDragFinished;

    /// <summary>Movement still to come from the last drag, per frame.</summary>
    public Vector3 currentMomentum = Vector3.zero;

    UIPanel mPanel;
    bool mPressed;
    bool mIgnoreCallbacks;
    bool mHasOrigin;
    Vector3 mOriginPos;
    Vector4 mOriginCr;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    /// <summary>Non-stock: the panel's local position when it started (or when last re-based).</summary>
    public Vector3 OriginPos { get { TakeOrigin(); return mOriginPos; } }
    /// <summary>Non-stock: the panel's clip rectangle when it started (or when last re-based).</summary>
    public Vector4 OriginCr { get { TakeOrigin(); return mOriginCr; } }

    /// <summary>Bounds of the content's widgets in the panel's space.</summary>
    public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    Vector4 Clip { get { return panel != null ? panel.clipRange : Vector4.zero; } }

    public bool shouldMoveHorizontally { get { Vector4 cr = Clip; return cr.z > 0f && bounds.size.x > cr.z; } }
    public bool shouldMoveVertically { get { Vector4 cr = Clip; return cr.w > 0f && bounds.size.y > cr.w; } }

    void TakeOrigin()
    {
        if (mHasOrigin) return;
        mHasOrigin = true;
        mOriginPos = transform.localPosition;
        mOriginCr = Clip;
    }

    protected virtual void Awake() { TakeOrigin(); }

    protected virtual void Start()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.onChange += OnScrollBar;
        if (verticalScrollBar != null) verticalScrollBar.onChange += OnScrollBar;
        UpdateScrollbars(true);
    }

    void OnScrollBar(UIScrollBar sb)
    {
        if (mIgnoreCallbacks) return;
        float x = horizontalScrollBar != null ? horizontalScrollBar.scrollValue : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.scrollValue : 0f;
        SetDragAmount(x, y, false);
    }

    /// <summary>Moves the content by the offset (the clip rectangle the other way).</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            cr.x -= relative.x;
            cr.y -= relative.y;
            panel.clipRange = cr;
        }
        UpdateScrollbars(false);
    }

    /// <summary>Places the view at the fraction (0..1, left to right, top to bottom) of the content;
    /// with updateScrollbars only the scroll bars are brought up to date.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (updateScrollbars) { UpdateScrollbars(false); return; }
        Vector4 cr = Clip;
        if (cr.z <= 0f || cr.w <= 0f) return;
        Bounds b = bounds;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        float left = b.min.x + hx, right = Mathf.Max(left, b.max.x - hx);
        float top = b.max.y - hy, bottom = Mathf.Min(top, b.min.y + hy);
        float cx = Mathf.Lerp(left, right, x), cy = Mathf.Lerp(top, bottom, y);
        Vector3 rel = new Vector3(scale.x != 0f ? cr.x - cx : 0f, scale.y != 0f ? cr.y - cy : 0f, 0f);
        if (rel.x != 0f || rel.y != 0f) MoveRelative(rel);
    }

    /// <summary>Brings the scroll bars' values and sizes in line with the view over the content.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        Vector4 cr = Clip;
        if (cr.z <= 0f || cr.w <= 0f) return;
        Bounds b = bounds;
        mIgnoreCallbacks = true;
        if (horizontalScrollBar != null)
        {
            float content = b.size.x, view = cr.z;
            horizontalScrollBar.barSize = content > view ? view / content : 1f;
            horizontalScrollBar.scrollValue = content > view ? ((cr.x - view * 0.5f) - b.min.x) / (content - view) : 0f;
        }
        if (verticalScrollBar != null)
        {
            float content = b.size.y, view = cr.w;
            verticalScrollBar.barSize = content > view ? view / content : 1f;
            verticalScrollBar.scrollValue = content > view ? (b.max.y - (cr.y + view * 0.5f)) / (content - view) : 0f;
        }
        mIgnoreCallbacks = false;
    }

    /// <summary>Back to the start of the content (top-left).</summary>
    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
        SetDragAmount(0f, 0f, true);
    }

    /// <summary>Non-stock: puts the panel back where it started and stops it.</summary>
    public void ResetPositionOrigin()
    {
        TakeOrigin();
        currentMomentum = Vector3.zero;
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mOriginPos;
        if (panel != null) panel.clipRange = mOriginCr;
        UpdateScrollbars(true);
    }

    /// <summary>Non-stock: takes the present place as the one to go back to.</summary>
    public void ResetClipRangeOrigin()
    {
        mHasOrigin = true;
        mOriginPos = transform.localPosition;
        mOriginCr = Clip;
    }

    /// <summary>The content pressed (true) or let go (false).</summary>
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        mPressed = pressed;
        if (pressed)
        {
            currentMomentum = Vector3.zero;
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
            return;
        }
        if (dragEffect == DragEffect.None) currentMomentum = Vector3.zero;
        if (currentMomentum.magnitude < 0.01f) Finish();
    }

    /// <summary>The content dragged by delta pixels.</summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
        MoveRelative(offset);
        currentMomentum = Vector3.Lerp(currentMomentum, offset * 0.35f, 0.67f);
    }

    protected virtual void LateUpdate()
    {
        if (mPressed || currentMomentum.magnitude < 0.01f) return;
        MoveRelative(currentMomentum);
        currentMomentum *= 0.9f;
        if (currentMomentum.magnitude < 0.01f) { currentMomentum = Vector3.zero; Finish(); }
    }

    void Finish()
    {
        if (dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds();
        if (onDragFinished != null) onDragFinished();
    }

    /// <summary>Springs the content back when it has been pulled past the view's edges.</summary>
    bool RestrictWithinBounds()
    {
        Vector4 cr = Clip;
        if (cr.z <= 0f || cr.w <= 0f) return false;
        Bounds b = bounds;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        Vector3 offset = Vector3.zero;
        if (scale.x != 0f)
        {
            if (b.size.x <= cr.z || b.min.x > cr.x - hx) offset.x = (cr.x - hx) - b.min.x;
            else if (b.max.x < cr.x + hx) offset.x = (cr.x + hx) - b.max.x;
        }
        if (scale.y != 0f)
        {
            if (b.size.y <= cr.w || b.max.y < cr.y + hy) offset.y = (cr.y + hy) - b.max.y;
            else if (b.min.y > cr.y - hy) offset.y = (cr.y - hy) - b.min.y;
        }
        if (offset.magnitude < 0.01f) return false;
        SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }
}
