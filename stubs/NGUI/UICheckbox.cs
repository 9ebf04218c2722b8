// Stand-in for NGUI's UICheckbox: a toggle (or, with radioButtonRoot, one of a group of radio
// buttons). A click flips it; a change shows or hides its check sprite, calls onStateChange and
// sends functionName to eventReceiver. isStarted (non-stock) tells whether Start has applied
// startsChecked yet.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    [SerializeField] UISprite checkSprite;
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public bool optionCanBeNone;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted;

    public bool isStarted { get { return mStarted; } }

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    void Awake()
    {
        mChecked = startsChecked;
        if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;

        // A radio button that turns on turns the others of its group off.
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot && cb.mChecked) cb.Set(false);
        }

        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        if (onStateChange != null) onStateChange(state);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
    }
}
