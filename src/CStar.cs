/*
 * Plays a star's appearance effect. SetEnableEffect gives the scale, alpha and rotation tweens one
 * delay, restarts them, and stores a callback. When the scale tween ends, EndScale stops all
 * three, resets rotation, reveals the spread object and invokes the callback.
 */
using UnityEngine;

/// <summary>
/// 스타 오브젝트 영성
/// </summary>
public class CStar : MonoBehaviour 
{
    public UISprite SprStar;
    public UISpriteAnimation SprStarAnimEff;
    public TweenScale TwScale;
    public TweenAlpha TwAlpha;
    public Tween360Rotation Tw360Rot;
    public GameObject StarSpread;

    System.Action EndACtion; 

    /// <summary>
    /// Excludes the delay passed to SetEnableEffect.
    /// </summary>
    public float GetEffectDuration() { return TwScale.duration; }
    public void SetEnableEffect(float fDelay, System.Action _EndAction)
    {
        TwScale.delay = fDelay;
        TwScale.Play(true);
        TwScale.Reset();
        TwScale.onFinished = EndScale;

        TwAlpha.delay = fDelay;
        TwAlpha.Play(true);
        TwAlpha.Reset();

        Tw360Rot.delay = fDelay;
        Tw360Rot.Play(true);
        Tw360Rot.Reset();

        EndACtion = _EndAction;
    }

    /// <summary>
    /// Only the scale tween's finish is hooked, so alpha and rotation are cut off there.
    /// </summary>
    void EndScale(UITweener tween)
    {
        TwScale.enabled = false;
        TwAlpha.enabled = false;
        Tw360Rot.enabled = false;

        tween.transform.localRotation = Quaternion.identity;
        
        StarSpread.SetActive(true);
        if (EndACtion != null)
            EndACtion();
    }
}
