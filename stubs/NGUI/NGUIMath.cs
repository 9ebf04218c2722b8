// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform, expressed in
// another transform's space (from each widget's size, pivot and transform).
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Bounds, in root's local space, of every active widget under child (child included).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        bool any = false;
        Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
        Collect(root, child, ref any, ref vMin, ref vMax);
        return any ? FromMinMax(vMin, vMax) : new Bounds(Vector3.zero, Vector3.zero);
    }

    static Bounds FromMinMax(Vector3 min, Vector3 max) { return new Bounds((min + max) * 0.5f, max - min); }

    /// <summary>Non-stock: the bounds, in root's space, that hold the widgets under both first and last.</summary>
    public static Bounds CalculateRelativeWidgetBounds2(Transform root, Transform first, Transform last)
    {
        bool any = false;
        Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
        if (first != null) Collect(root, first, ref any, ref vMin, ref vMax);
        if (last != null) Collect(root, last, ref any, ref vMin, ref vMax);
        return any ? FromMinMax(vMin, vMax) : new Bounds(Vector3.zero, Vector3.zero);
    }

    static void Collect(Transform root, Transform child, ref bool any, ref Vector3 vMin, ref Vector3 vMax)
    {
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            w.GetLocalCorners(out Vector3 min, out Vector3 max);
            Transform t = w.transform;
            Vector3[] corners =
            {
                new Vector3(min.x, min.y, 0f), new Vector3(min.x, max.y, 0f),
                new Vector3(max.x, min.y, 0f), new Vector3(max.x, max.y, 0f),
            };
            foreach (Vector3 c in corners)
            {
                Vector3 p = root.InverseTransformPoint(t.TransformPoint(c));
                if (!any) { vMin = vMax = p; any = true; }
                else { vMin = Vector3.Min(vMin, p); vMax = Vector3.Max(vMax, p); }
            }
        }
    }
}
