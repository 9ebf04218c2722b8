// Stand-in for NGUI's UIButton: a UIButtonColor that can be switched off. A switched-off button
// takes the disabled colour and its collider is turned off, so touches no longer reach it.
using UnityEngine;

public class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;

    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled
    {
        get { Collider col = GetComponent<Collider>(); return mIsEnabled && (col == null || col.enabled); }
        set
        {
            Init();
            mIsEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetTargetColor(value ? mColor : disabledColor);
        }
    }

    public override void OnPress(bool isPressed)
    {
        if (isEnabled) base.OnPress(isPressed);
    }

}
