// Stand-in for NGUI's UISlider: keeps a value from 0 to 1 and, when it changes, scales its
// foreground to show it and sends functionName (with the value) to eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public enum Direction { Horizontal, Vertical }

    public Transform foreground;
    public Direction direction = Direction.Horizontal;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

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
            UpdateForeground();
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
        }
    }

    void UpdateForeground()
    {
        if (foreground == null) return;
        if (mFullSize == Vector3.zero) mFullSize = foreground.localScale;
        Vector3 s = mFullSize;
        if (direction == Direction.Horizontal) s.x *= rawValue; else s.y *= rawValue;
        foreground.localScale = s;
    }
}
