// Stand-in for NGUI's TypewriterEffect: when enabled, it takes its label's text and shows it again
// a few characters at a time (charsPerSecond, colour codes whole), then calls EndActionEffect and
// switches itself off. This copy's own additions: StartEffect (the typing has begun),
// Disablebyforce() (finish now), and AutoSlice - a long text is typed a slice of linesPerSlice
// printed lines at a time, each next slice waiting for ForceAutoSlice(); EndAutoSlice tells that
// the last slice is out.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    [SerializeField] int charsPerSecond = 40;
    [SerializeField] int linesPerSlice = 3;
    public bool AutoSlice;
    public Action EndActionEffect;

    public bool StartEffect { get; private set; }
    public bool EndAutoSlice { get; private set; }

    UILabel mLabel;
    readonly List<string> mSlices = new List<string>();
    int mSlice;
    int mOffset;
    float mNextChar;
    bool mWaiting;
    bool mDone;

    void OnEnable()
    {
        mLabel = GetComponent<UILabel>();
        StartEffect = false;
        mDone = false;
        mSlices.Clear();
        mSlice = 0;
        mOffset = 0;
        mWaiting = false;
        EndAutoSlice = false;
    }

    void Begin()
    {
        StartEffect = true;
        string full = mLabel.text ?? "";
        if (AutoSlice)
        {
            string[] lines = mLabel.processedText.Split('\n');
            int per = Mathf.Max(1, linesPerSlice);
            for (int i = 0; i < lines.Length; i += per)
                mSlices.Add(string.Join("\n", lines, i, Mathf.Min(per, lines.Length - i)));
        }
        else mSlices.Add(full);
        EndAutoSlice = mSlices.Count <= 1;
        mLabel.text = "";
        mLabel.enabled = true;
        mNextChar = Time.time;
    }

    void Update()
    {
        if (mLabel == null || mDone) return;
        if (!StartEffect) Begin();
        if (mWaiting) return;
        string slice = mSlices[mSlice];
        while (mOffset < slice.Length && mNextChar <= Time.time)
        {
            // A colour code is shown whole.
            if (slice[mOffset] == '[')
            {
                int close = slice.IndexOf(']', mOffset);
                if (close > mOffset && close - mOffset <= 7) mOffset = close;
            }
            mOffset++;
            mNextChar += 1f / Mathf.Max(1, charsPerSecond);
        }
        mLabel.text = slice.Substring(0, mOffset);
        if (mOffset < slice.Length) return;
        if (mSlice + 1 < mSlices.Count) { mWaiting = true; return; }
        Finish();
    }

    void Finish()
    {
        if (mDone) return;
        mDone = true;
        EndAutoSlice = true;
        enabled = false;
        if (EndActionEffect != null) EndActionEffect();
    }

    /// <summary>Non-stock: stops typing at once; the effect counts as finished.</summary>
    public void Disablebyforce()
    {
        if (!StartEffect && mLabel != null) Begin();
        Finish();
    }

    /// <summary>Non-stock: goes on to the next slice (the last one ends the slicing).</summary>
    public void ForceAutoSlice()
    {
        if (mSlices.Count == 0) return;
        if (mSlice + 1 < mSlices.Count)
        {
            mSlice++;
            mOffset = 0;
            mWaiting = false;
            mNextChar = Time.time;
            EndAutoSlice = mSlice + 1 >= mSlices.Count;
            if (mLabel != null) mLabel.text = "";
        }
        else EndAutoSlice = true;
    }
}
