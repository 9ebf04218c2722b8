// Stand-in for NGUI's UIWidget: the base of every drawn UI element. It keeps its colour, alpha,
// depth, pivot and material, and reports its size (relativeSize, in units of its transform's
// scale) so that layouts and bounds can be computed; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected Material mMat;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public virtual Material material { get { return mMat; } set { mMat = value; } }

    /// <summary>Size of the widget before its transform's scale is applied.</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Where the pivot sits inside the widget: (0,0) top-left .. (1,1) bottom-right, y down.</summary>
    internal Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, (p / 3) * 0.5f);
        }
    }

    /// <summary>The widget's corners in its own transform's space (x right, y up).</summary>
    internal void GetLocalCorners(out Vector3 min, out Vector3 max)
    {
        Vector2 size = relativeSize, po = pivotOffset;
        float left = -po.x * size.x, top = po.y * size.y;
        min = new Vector3(left, top - size.y, 0f);
        max = new Vector3(left + size.x, top, 0f);
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }

    protected virtual void OnEnable() { }
    protected virtual void OnStart() { }
    void Start() { OnStart(); }
}
