// Stand-in for NGUI's UISlider: keeps a value from 0 to 1 and shows it by scaling its foreground
// (along x) to that part of its full width.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [SerializeField] Transform foreground;
    [SerializeField] float rawValue = 1f;
    Vector3 mFullSize = Vector3.zero;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == rawValue) return;
            rawValue = v;
            if (foreground == null) return;
            if (mFullSize == Vector3.zero) mFullSize = foreground.localScale;
            foreground.localScale = new Vector3(mFullSize.x * rawValue, mFullSize.y, mFullSize.z);
        }
    }
}
