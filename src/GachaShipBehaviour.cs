/*
 * Plays the flight and impact of one pulled card, scaled by its rarity. Create places the object
 * at the start point, gets the stop-ball sprite and rarity step from ResourceManager, aims both
 * endpoints and starts the star effect. When the star animation ends, StartMove runs 0.4 seconds
 * later and drives a slowed TweenTransform while MoveRoutine fades the flying ball in. When the
 * tween finishes, OnCrash shows the stop ball, shakes the camera and fires effects chosen by step.
 * Clear hides everything so the object can be reused.
 */
using UnityEngine;
using System.Collections;

public class GachaShipBehaviour : MonoBehaviour
{
	public UISpriteAnimationInstant m_StarEff;
    public UISprite m_FlyBallNormal;
    public UISprite m_FlyBallSpecial;
    public UISprite m_StopBallSpr;
    public UISpriteAnimationInstant m_ShockEff;
    public UISpriteAnimationInstant m_SteamEff;
    public UISpriteAnimationInstant m_WindowEff;
    public UISpriteAnimationInstant m_FullbodyEff;
    public TweenAlpha m_GpEff;
    public TweenTransform m_TwTrans;

    /// <summary>
    /// The move starts at 7.5 times its normal duration. Once tween progress passes 0.4,
    /// MoveRoutine puts the duration back.
    /// </summary>
    static float m_SlowMotionRate = 7.5f;
    static float m_SlowMotionSection = 0.4f;

    UISprite FlyBallSpr { get; set; }
    int RarityStep { get; set; }
    /// <summary>
    /// Step 4 or higher counts as special: blue star, special ball and sounds, full-body effect and
    /// vibration.
    /// </summary>
    bool IsSpecialRarity { get { return RarityStep >= 4; } }
    CCameraShakeLocal Shake { get; set; }
    System.Action SplashEffectFunc { get; set; }
    float DefaultMoveDuration { get; set; }
    int Gp { get; set; }

	void Awake()
    {
        m_TwTrans.onFinished = delegate(UITweener tween) {
            OnCrash();
        };

        // Stored so StartMove can stretch the duration and MoveRoutine can restore it.
        DefaultMoveDuration = m_TwTrans.duration;

        m_StarEff.OnFinished = delegate {
            Invoke("StartMove", 0.4f);
        };
        // After finishing, the window and full-body effects replay every second until Clear
        // cancels the pending Reset.
        m_WindowEff.OnFinished = delegate {
            m_WindowEff.Invoke("Reset", 1f);
        };
        m_FullbodyEff.OnFinished = delegate {
            m_FullbodyEff.Invoke("Reset", 1f);
        };
        m_GpEff.onFinished = delegate(UITweener tween) {
            tween.gameObject.SetActive(false);
        };
    }

    public void Create(int rarity, Transform from, Transform to, CCameraShakeLocal shake, System.Action splashEffectFunc, int gp)
    {
        gameObject.SetActive(true);

        Gp = gp;

        int step = 0;
        // The sprite name and the step come from the same call, and the step drives every later
        // choice.
        m_StopBallSpr.spriteName = Singleton<ResourceManager>.Instance.GetGachaStopBallSprName(rarity, out step);
        m_StopBallSpr.MakePixelPerfect();
        RarityStep = step;

        Shake = shake;
        SplashEffectFunc = splashEffectFunc;

        if (IsSpecialRarity)
            FlyBallSpr = m_FlyBallSpecial;
        else
        {
            FlyBallSpr = m_FlyBallNormal;
            // Normal balls use the name "flyball_<step>", so step 2 gives "flyball_2"; the special
            // ball keeps its own sprite.
            FlyBallSpr.spriteName = string.Format("flyball_{0}", RarityStep);
        }

        var vecDist = (from.localPosition - to.localPosition);
        // Vector2.Angle is unsigned (0-180) and drops z, so both endpoints get the same rotation
        // about z toward the path.
        float angle = Vector2.Angle(Vector2.right, vecDist);
        Quaternion toRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        to.localRotation = from.localRotation = toRotation;
        m_TwTrans.from = from;
        m_TwTrans.to = to;

        Transform t = transform;
        // Starts from the start point, unrotated and at unit scale; the tween then moves it.
        t.localPosition = from.localPosition;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
        m_StarEff.namePrefix = IsSpecialRarity ? "star_blue" : "star_yellow";
        m_StarEff.Reset();
        CSoundManager.Instance.PlaySound(IsSpecialRarity ? "snd_card_special_fly" : "snd_card_normal_fly");
    }

    void StartMove()
    {
        FlyBallSpr.gameObject.SetActive(true);
        // For example, a default of 0.5 s becomes 3.75 s.
        m_TwTrans.duration = DefaultMoveDuration * m_SlowMotionRate;
        m_TwTrans.Reset();
        m_TwTrans.Play(true);
        FlyBallSpr.alpha = 0f;
        // Stops an earlier fade so only one routine writes the alpha.
        StopAllCoroutines();
        StartCoroutine(MoveRoutine(m_TwTrans));
    }

    /// <summary>
    /// Alpha equals progress divided by 0.4, so progress 0.2 gives alpha 0.5. After the loop, alpha
    /// is fixed at 1, the normal duration returns and the first burst sound plays.
    /// </summary>
    IEnumerator MoveRoutine(TweenTransform tween)
    {
        while (tween.tweenFactor <= m_SlowMotionSection)
        {
            float factor = Mathf.Clamp01(tween.tweenFactor / m_SlowMotionSection);

            FlyBallSpr.alpha = factor;

            yield return null;
        }

        FlyBallSpr.alpha = 1f;
        tween.duration = DefaultMoveDuration;
        CSoundManager.Instance.PlaySound(IsSpecialRarity ? "snd_card_special_burst_part1" : "snd_card_normal_burst_part1");
    }

    /// <summary>
    /// Cancels pending Reset invokes so a replaying effect cannot reappear after the object is
    /// hidden.
    /// </summary>
    public void Clear()
    {
        m_FlyBallNormal.gameObject.SetActive(false);
        m_FlyBallSpecial.gameObject.SetActive(false);
        m_StopBallSpr.gameObject.SetActive(false);
        m_ShockEff.enabled = false;
        m_ShockEff.gameObject.SetActive(false);
        m_SteamEff.enabled = false;
        m_SteamEff.gameObject.SetActive(false);
        m_WindowEff.CancelInvoke();
        m_WindowEff.enabled = false;
        m_WindowEff.gameObject.SetActive(false);
        m_FullbodyEff.CancelInvoke();
        m_FullbodyEff.enabled = false;
        m_FullbodyEff.gameObject.SetActive(false);
        m_GpEff.enabled = false;
        m_GpEff.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    void OnCrash()
    {
        m_StopBallSpr.gameObject.SetActive(true);
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        FlyBallSpr.gameObject.SetActive(false);

        m_ShockEff.Reset();
        // Enables the shaker and recentres it before any shake starts.
        Shake.enabled = true;
        Shake.transform.localPosition = Vector3.zero;

        // Step 4 gives Shake(true), step 3 Shake(false), steps 1-2 StartShake(16); any other step
        // gives no shake.
        switch (RarityStep)
        {
            case 4:
                Shake.Shake(true);
                break;
            case 3:
                Shake.Shake(false);
                break;
            case 1:
            case 2:
                Shake.StartShake(16); // 기획서에서는 grind 값을 32로 지정했으나... 그건 초당 값이라 실제 사용시에는 성능상 큰 값이므로 16으로 썼습니다.
                break;
        }

        // Full-body effect (and vibration if the option is on) from step 4, the window effect for
        // steps 2-3, steam and the splash callback from step 3. For example, step 3 gets window,
        // steam and splash.
        if (RarityStep >= 4)
        {
            if (Singleton<OptionManager>.Instance.Vibration)
                Handheld.Vibrate();

            m_FullbodyEff.Reset();
        }
        else if (RarityStep >= 2)
            m_WindowEff.Reset();

        if (RarityStep >= 3)
        {
            m_SteamEff.Reset();

            if (SplashEffectFunc != null)
                SplashEffectFunc();
        }


        // Shown only for a positive gp; its alpha tween hides it again when finished (see Awake).
        if (Gp > 0)
        {
            m_GpEff.gameObject.SetActive(true);
            var pos = m_GpEff.GetComponent<TweenPosition>();
            pos.Play(true);
            pos.Reset();
            m_GpEff.Play(true);
            m_GpEff.Reset();
        }

        CSoundManager.Instance.PlaySound(IsSpecialRarity ? "snd_card_special_burst_part2" : "snd_card_normal_burst_part2");
    }
}
