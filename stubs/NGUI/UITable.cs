// Stand-in for NGUI's UITable: lays its children out in a table, `columns` to a row (0: one row),
// each cell as wide and high as the widest and highest child of its column and row (measured
// from their widgets) plus padding, going down; then calls onReposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    [SerializeField] int columns;
    [SerializeField] Vector2 padding = Vector2.zero;
    [SerializeField] bool sorted;
    [SerializeField] bool hideInactive = true;
    /// <summary>
    /// Private here, while NGUI's repositionNow is a public field that callers set to request a
    /// layout on the next LateUpdate.
    /// </summary>
    bool repositionNow;
    public OnReposition onReposition;

    bool mStarted;

    void Start() { mStarted = true; Reposition(); }

    void LateUpdate()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public void Reposition()
    {
        if (!mStarted) { repositionNow = true; return; }
        var children = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
        if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        var bounds = new Bounds[children.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[Mathf.Max(1, rows)];
        for (int i = 0; i < children.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
            Vector3 scale = children[i].localScale;
            Vector3 size = Vector3.Scale(bounds[i].size, scale);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }

        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols; c++)
            {
                int i = r * cols + c;
                if (i >= children.Count) break;
                Transform t = children[i];
                Vector3 scale = t.localScale;
                Bounds b = bounds[i];
                float px = x + padding.x - b.min.x * scale.x;
                float py = -(y + padding.y) - b.max.y * scale.y;
                t.localPosition = new Vector3(px, py, t.localPosition.z);
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }

        if (onReposition != null) onReposition();
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}
