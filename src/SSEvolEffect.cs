/*
 * Plays the evolution result animation as a chain of tweens, coroutines and delayed Invoke calls,
 * each step started from the previous step's finish callback or polling loop. StartEffect scales
 * in the disk, the rune fill is polled, then the success or failure gauge and its cover run,
 * followed by a camera shake. On success a spotlight, the new stone and a star burst appear before
 * the whole object fades; on failure it fades right after the shake. When extra text is given, a
 * ground flag, icon and label sequence runs alongside the fade. ResetEffect rewinds every tween
 * and drops both callbacks so the next run starts from the first frame.
 */
using System;
using System.Collections;

using UnityEngine;

public class SSEvolEffect : MonoBehaviour
{
    public GameObject m_EffDisk;
    public UISprite m_EffRune;
    public UISprite m_EffSuccess;
    public UISprite m_EffSuccessCover;
    public UISprite m_EffFail;
    public UISprite m_EffFailCover;
    public GameObject m_NewStoneEffect;
    public GameObject m_NewStoneSpot;
    public SpiritStoneBehaviour m_NewStone;
    public GameObject m_StarSpread;
    public CCameraShakeLocal m_CameraL;
    public GameObject m_GroundFlag;
    public GameObject m_GroundTopIcon;
    public GameObject m_AddinTextEff;
    public UILabel m_AddinTextLabel;

    /// <summary>
    /// Chooses between the success and failure sprites, sound and ending at every branch of the
    /// chain.
    /// </summary>
    bool m_EvolSuccess;
    SpiritStone m_StoneInfo;
    string m_AddinText;

    /// <summary>
    /// Supplied by StartEffect; each is invoked at most once per run and then set to null.
    /// </summary>
    Action m_OnRefresh;
    Action m_OnEnd;

    /// <summary>
    /// Deactivates the object, rewinds every tween, clears the new stone and the extra text, and
    /// drops both callbacks, so a leftover finish handler from an earlier run finds nothing to
    /// call.
    /// </summary>
    public void ResetEffect()
    {
        EffectGageRot = false;
        gameObject.SetActive(false);
        gameObject.GetComponent<TweenAlpha>().Reset();
        m_EffDisk.GetComponent<TweenScale>().Reset();
        m_EffRune.GetComponent<TweenFill>().Reset();
        m_EffSuccess.GetComponent<TweenFill>().Reset();
        m_EffSuccess.GetComponent<Tween360Rotation>().Reset();
        m_EffSuccessCover.GetComponent<TweenAlpha>().Reset();
        m_EffSuccessCover.GetComponent<TweenFill>().Reset();
        m_EffFail.GetComponent<TweenFill>().Reset();
        m_EffFail.GetComponent<Tween360Rotation>().Reset();
        m_EffFailCover.GetComponent<TweenAlpha>().Reset();
        m_EffFailCover.GetComponent<TweenFill>().Reset();
        m_NewStoneEffect.SetActive(false);
        m_NewStone.StoneInfo = null;
        m_StarSpread.particleSystem.Stop();
        m_NewStoneSpot.GetComponent<TweenScale>().Reset();
        m_NewStone.GetComponent<TweenScale>().Reset();
        m_GroundFlag.SetActive(false);
        // HideGroundFlag last played this tween backwards. Play(true) turns it forward again so
        // that Reset rewinds it to its forward start position. Clearing onFinished first keeps
        // that Play from starting ShowGroundTopIcon.
        var tweenPos = m_GroundFlag.GetComponent<TweenPosition>();
        tweenPos.onFinished = null;
        tweenPos.Play(true);
        tweenPos.Reset();
        m_GroundTopIcon.GetComponent<TweenScale>().Reset();
        m_GroundTopIcon.GetComponent<TweenAlpha>().Reset();
        m_AddinTextEff.GetComponent<TweenScale>().Reset();
        m_AddinTextLabel.text = string.Empty;
        m_AddinTextEff.SetActive(false);
        m_OnRefresh = null;
        m_OnEnd = null;
    }

    /// <summary>
    /// The callbacks are stored after the disk tween starts; its onFinished can only fire on a
    /// later frame, so they are in place before the chain needs them.
    /// </summary>
    public void StartEffect(SpiritStone stone, bool evolSucccess, string addintext = null, Action onRefresh = null, Action onEnd = null)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        m_StoneInfo = stone;
        m_AddinText = addintext;
        m_EvolSuccess = evolSucccess;

        gameObject.SetActive(true);

        if (m_EvolSuccess)
            CSoundManager.Instance.PlaySound("snd_spirit_stone_enc_success", true);
        else
            CSoundManager.Instance.PlaySound("snd_spirit_stone_enc_fail", true);

        var twDisk = m_EffDisk.GetComponent<TweenScale>();
        // Finishing the disk scale is what starts the rest of the chain.
        twDisk.onFinished = (t) => StartCoroutine(StartRuneEffect());
        twDisk.Reset();
        twDisk.Play(true);

        m_OnRefresh = onRefresh;
        m_OnEnd = onEnd;
    }

    /// <summary>
    /// Polls once per frame until the rune's fill passes 0.8, so the gauge starts while the rune is
    /// still filling rather than after it ends.
    /// </summary>
    IEnumerator StartRuneEffect()
    {
        var tw = m_EffRune.GetComponent<TweenFill>();
        tw.Reset();
        tw.Play(true);

        while (true)
        {
            yield return null;
            if (m_EffRune.fillAmount > 0.8f)
            {
                StartGageEffect();
                break;
            }
        }
    }

    void StartGageEffect()
    {
        // Cleared by the gauge fill's finish callback, which is one of the exit conditions
        // StartGageRot polls for.
        EffectGageRot = true;

        UISprite effS = m_EvolSuccess ? m_EffSuccess : m_EffFail;
        UISprite effC = m_EvolSuccess ? m_EffSuccessCover : m_EffFailCover;
        // Typed as UITweener so the same variable can hold the rotation tween and the cover tween
        // next.
        var tw = (UITweener)effS.GetComponent<TweenFill>();
        tw.onFinished = (t) => EffectGageRot = false;
        tw.Reset();
        tw.Play(true);
        tw = effS.GetComponent<Tween360Rotation>();
        tw.Reset();
        tw.Play(true);

        effC.gameObject.SetActive(true);
        // The cover starts fully transparent; StartShakeEffect later fades it in with its alpha
        // tween.
        effC.alpha = 0.0f;
        tw = effC.GetComponent<TweenFill>();
        tw.Reset();
        tw.Play(true);

        StartCoroutine(StartGageRot());
    }

    bool EffectGageRot = false;
    /// <summary>
    /// Waits until the gauge fill passes 0.8, the fill tween has finished, or more than 0.85 s of
    /// frame time has passed, whichever comes first. At 60 fps the timeout hits after about 51
    /// frames. Time is added before the yield, so the first pass counts the delta of the frame in
    /// which the coroutine started.
    /// </summary>
    IEnumerator StartGageRot()
    {
        UISprite mainG = m_EvolSuccess ? m_EffSuccess : m_EffFail;

        float tot = 0.0f;
        while (true)
        {
            tot += Time.deltaTime;
            yield return null;
            if (mainG.fillAmount > 0.8f || !EffectGageRot || tot > 0.85f)
            {
                StartShakeEffect();
                EffectGageRot = false;
                break;
            }
        }
    }

    /// <summary>
    /// The cover's alpha finish picks the branch: success goes on to ShowSpotlight, failure fades
    /// everything through HideEffect.
    /// </summary>
    void StartShakeEffect()
    {
        UISprite effC = m_EvolSuccess ? m_EffSuccessCover : m_EffFailCover;
        var tw = effC.GetComponent<TweenAlpha>();
        if (m_EvolSuccess)
            tw.onFinished = ShowSpotlight;
        else
            tw.onFinished = HideEffect;
        tw.Reset();
        tw.Play(true);

        m_CameraL.enabled = true;
        m_CameraL.ShakeDecay = 30.0f;
        m_CameraL.Shake(false);
    }

    void ShowSpotlight(UITweener t)
    {
        m_NewStoneEffect.SetActive(true);
        var tw = m_NewStoneSpot.GetComponent<TweenScale>();
        tw.Reset();
        tw.Play(true);

        // Called by name: 0.35 s later the stone scales in, and 0.35 s after that the stars play,
        // so renaming these methods breaks the chain.
        Invoke("ShowNewStoneIn", 0.35f);
    }

    void ShowNewStoneIn()
    {
        m_NewStone.StoneInfo = m_StoneInfo;
        var tw = (UITweener)m_NewStone.GetComponent<TweenScale>();
        // Finishing the stone's scale ends the success path.
        tw.onFinished = (s) => HideNewStone();
        tw.Reset();
        tw.Play(true);

        Invoke("ShowStar", 0.35f);
    }

    void ShowStar()
    {
        m_StarSpread.particleSystem.Play();
    }

    /// <summary>
    /// The fade starts before the ground flag, so both run at once. The flag sequence runs for any
    /// non-null extra text, including an empty string.
    /// </summary>
    void HideNewStone()
    {
        m_NewStoneEffect.SetActive(false);
        HideEffect(null);

        if (m_AddinText != null)
        {
            ShowGroundFlag();
        }
    }

    /// <summary>
    /// Runs onRefresh at once, then fades the whole object, and calls onEnd only when that fade
    /// finishes. Its parameter lets it serve directly as a tween finish handler; HideNewStone
    /// passes null.
    /// </summary>
    void HideEffect(UITweener t)
    {
        if (m_OnRefresh != null)
        {
            m_OnRefresh();
            m_OnRefresh = null;
        }
        var tw = gameObject.GetComponent<TweenAlpha>();
        tw.onFinished = (tt) =>
        {
            if (m_OnEnd != null)
            {
                m_OnEnd();
                m_OnEnd = null;
            }
        };
        tw.Reset();
        tw.Play(true);
    }

    /// <summary>
    /// Ground sequence: the flag slides in, then the icon scales and fades in, then the label pops,
    /// and 0.3 s after that the flag slides back.
    /// </summary>
    void ShowGroundFlag()
    {
        m_GroundFlag.SetActive(true);
        var tween = m_GroundFlag.GetComponent<TweenPosition>();
        tween.onFinished = ShowGroundTopIcon;
        tween.Reset();
        tween.Play(true);
    }

    void ShowGroundTopIcon(UITweener t)
    {
        var tween = (UITweener)m_GroundTopIcon.GetComponent<TweenScale>();
        tween.onFinished = ShowGroundAddinText;
        tween.Reset();
        tween.Play(true);
        tween = (UITweener)m_GroundTopIcon.GetComponent<TweenAlpha>();
        tween.Reset();
        tween.Play(true);
    }

    void HideGroundFlag()
    {
        var tween = m_GroundFlag.GetComponent<TweenPosition>();
        tween.onFinished = null;
        tween.Play(false);
    }

    void ShowGroundAddinText(UITweener t)
    {
        // Null check plus reset keeps the refresh callback to a single call, whichever of
        // HideEffect or this runs first.
        if (m_OnRefresh != null)
        {
            m_OnRefresh();
            m_OnRefresh = null;
        }

        m_AddinTextEff.SetActive(true);
        var tween = (UITweener)m_AddinTextEff.GetComponent<TweenScale>();
        tween.onFinished = (s) =>
        {
            m_AddinTextEff.SetActive(false);
            // Called by name once the label's pop tween has finished and the label is hidden.
            Invoke("HideGroundFlag", 0.3f);
        };
        tween.Reset();
        tween.Play(true);

        m_AddinTextLabel.text = m_AddinText;
    }

    void FixedUpdate()
    {
    }
}
