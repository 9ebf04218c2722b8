// Stand-in for NGUI's UIPanel: the container that would batch its widgets into draw calls. It
// keeps its alpha and its clipping (kind, clip rectangle as centre x, y and size z, w, softness);
// nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
}
