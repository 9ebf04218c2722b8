// Stand-in for NGUI's TweenTransform: moves, turns and scales the object from the place of the
// `from` transform (or where it stood when the tween began) to that of the `to` transform.
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mHasStart;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        if (from == null && !mHasStart)
        {
            mHasStart = true;
            mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale;
        }
        Vector3 p0 = from != null ? from.position : mPos;
        Quaternion r0 = from != null ? from.rotation : mRot;
        Vector3 s0 = from != null ? from.localScale : mScale;
        transform.position = p0 * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Slerp(r0, to.rotation, factor);
        transform.localScale = s0 * (1f - factor) + to.localScale * factor;
    }
}
