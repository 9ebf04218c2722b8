// Stand-in for NGUI's UIInput: a text field shown through its label. It keeps the text (cut to
// maxChars), shows defaultText while empty and not selected, takes typed characters through the
// OnInput message (as NGUI's UICamera delivers them to the selected field) checking each with
// validator, and on Enter calls onSubmit, then sends functionName with the text to eventReceiver (its
// own object when none is set), as NGUI's submit message does. onUpdateLabel
// (non-stock) hears the text each time the label is refreshed.
using System;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char Validator(string currentText, char nextChar);
    public delegate void OnSubmit(string inputString);

    public UILabel label;
    public int maxChars;
    public Validator validator;
    public OnSubmit onSubmit;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public Action<string> onUpdateLabel;

    [SerializeField] string mText = "";
    [SerializeField] string mDefaultText = "";
    bool mSelected;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
            UpdateLabel();
        }
    }

    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    public bool selected { get { return mSelected; } set { mSelected = value; UpdateLabel(); } }

    void Awake() { if (label == null) label = GetComponentInChildren<UILabel>(); }
    void Start() { UpdateLabel(); }
    void OnSelect(bool isSelected) { selected = isSelected; }

    /// <summary>Typed characters: backspace deletes, Enter submits, the rest pass the validator and the length limit.</summary>
    void OnInput(string input)
    {
        foreach (char ch in input)
        {
            if (ch == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); continue; }
            if (ch == '\n' || ch == '\r') { UpdateLabel(); Submit(); return; }
            char c = validator != null ? validator(mText, ch) : ch;
            if (c == 0) continue;
            if (maxChars > 0 && mText.Length >= maxChars) continue;
            mText += c;
        }
        UpdateLabel();
    }

    void Submit()
    {
        if (onSubmit != null) onSubmit(mText);
        if (eventReceiver == null) eventReceiver = gameObject;
        if (!string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
    }

    void UpdateLabel()
    {
        if (label != null)
            label.text = string.IsNullOrEmpty(mText) && !mSelected ? mDefaultText : mText;
        if (onUpdateLabel != null) onUpdateLabel(mText);
    }
}
