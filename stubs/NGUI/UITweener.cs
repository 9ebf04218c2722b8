// Stand-in for NGUI's UITweener: the base of every tween. A MonoBehaviour whose Update moves a
// factor from 0 to 1 (or back) over `duration` seconds of the engine's frames, after `delay`,
// in the chosen style (Once, Loop, PingPong, and this copy's PingPongLimitedCount), hands the eased
// factor to the subclass (OnUpdate), and at the end calls onFinished, sends callWhenFinished to
// eventReceiver and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong, PingPongLimitedCount }

    public delegate void OnFinished(UITweener tween);

    public OnFinished onFinished;
    /// <summary>Non-stock: called each time a ping-pong tween turns round.</summary>
    public OnFinished onPingPonged;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public GameObject eventReceiver;
    public string callWhenFinished;
    /// <summary>Non-stock: how many round trips a PingPongLimitedCount tween makes.</summary>
    public int pingPongCount = 1;

    bool mStarted;
    float mStartTime;
    float mFactor;
    int mTurns;
    float mSign = 1f;

    /// <summary>Factor change per second; negative while the tween runs backwards.</summary>
    public float amountPerDelta { get { return mSign * (duration > 0f ? 1f / duration : 1000f); } }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    /// <summary>The way the tween runs, compared against AnimationOrTween.Direction (Forward 1, Reverse -1).</summary>
    public TweenDirection direction { get { return new TweenDirection(mSign < 0f ? -1 : 1); } }

    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        float delta = Time.deltaTime;
        float time = Time.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong || style == Style.PingPongLimitedCount)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
                mFactor = Mathf.Clamp01(mFactor);
                mSign = -mSign;
                mTurns++;
                if (style == Style.PingPongLimitedCount && mTurns >= 2 * Mathf.Max(1, pingPongCount))
                {
                    mFactor = mSign > 0f ? 0f : 1f;
                    mSign = -mSign;
                    finished = true;
                }
                else if (onPingPonged != null) onPingPonged(this);
            }
        }
        else if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            finished = true;
        }

        Sample(mFactor, finished);
        if (finished) Finish();
    }

    void Finish()
    {
        // Disabled first, so that a callback that plays the tween again keeps it running.
        enabled = false;
        mStarted = false;
        if (onFinished != null) onFinished(this);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Applies the tween at the given factor, eased by the chosen method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
            case Method.EaseInOut:
                val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
                break;
            case Method.BounceIn: val = Bounce(val); break;
            case Method.BounceOut: val = 1f - Bounce(1f - val); break;
        }
        if (animationCurve != null) val = animationCurve.Evaluate(val);
        OnUpdate(val, isFinished);
    }

    static float Bounce(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    /// <summary>Plays the tween forward (to `to`) or backward (to `from`) from where it stands.</summary>
    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        mTurns = 0;
        enabled = true;
    }

    /// <summary>Puts the tween back at its start for the direction it runs in; the delay counts again.</summary>
    public void Reset()
    {
        mStarted = false;
        mTurns = 0;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Non-stock: back to the start of a forward run, and stopped.</summary>
    public void ResetAndStop()
    {
        mSign = 1f;
        Reset();
        enabled = false;
    }

    /// <summary>Turns the tween round.</summary>
    public void Toggle()
    {
        mSign = mFactor > 0f && mSign > 0f ? -1f : (mFactor <= 0f ? 1f : -mSign);
        mTurns = 0;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Adds (or reuses) a tween of type T on the object, set to run once forward over the
    /// duration from its start (its delay and easing method are kept), with no callbacks.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mTurns = 0;
        comp.mSign = 1f;
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}

/// <summary>
/// The way a tween runs (1 forward, -1 reverse). The project's own enum AnimationOrTween.Direction
/// lives in the game's scripts, which this library can't name; any enum compares by its number.
/// </summary>
public struct TweenDirection
{
    readonly int mValue;
    public TweenDirection(int value) { mValue = value; }
    public static bool operator ==(TweenDirection a, System.Enum b) { return b != null && a.mValue == System.Convert.ToInt32(b); }
    public static bool operator !=(TweenDirection a, System.Enum b) { return !(a == b); }
    public override bool Equals(object o) { return o is TweenDirection d ? d.mValue == mValue : o is System.Enum e && this == e; }
    public override int GetHashCode() { return mValue; }
    public override string ToString() { return mValue < 0 ? "Reverse" : "Forward"; }
}
