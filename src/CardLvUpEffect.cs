/*
 * Plays a level-up effect over a card. The title and level label fade and scale in while the card
 * and background scale. Chained onFinished callbacks then start the label colour tween, fade in
 * the lights with their sprite animations, and start the rotation. After m_LifeTime seconds,
 * StartClose reverses the tweens. When the title fade-out ends, the card's text label comes back,
 * the end callback runs and the effect object turns off. Init must run once before StartEffect or
 * Reset, because it caches the components both of them use.
 */
using UnityEngine;

public class CardLvUpEffect : MonoBehaviour
{
    public TweenScale m_TwScaleTxt;
    public TweenAlphaGroup m_TwAlphaTxt;
    public UISprite m_LevelUp;
    public UILabel m_LvLabel;
    public TweenScale m_TwScaleCard;
    public TweenScale m_TwScaleBg;
    public GameObject m_LightsObj;
    public float m_LifeTime = 1.0f;
    UISpriteAnimation m_LevelUpAni;
    TweenColor m_TwColorLvLabel;
    TweenAlphaGroup m_TwAlphaLights;
    Tween360Rotation m_TwRotLights;
    UISpriteAnimation[] m_LightsAnis;
    CardListUIContent m_CardContent;
    System.Action m_OnEndFunc;
    float m_TwScaleBgDelay;
    float m_TwAlphaTxtDuration = 0.25f;


    /// <summary>
    /// Set by Init so the component lookups and saved tween values are taken only once.
    /// </summary>
    bool IsInit
    {
        get; set;
    }

    public void StartEffect(CardListUIContent cardContent, int lv, System.Action onEndFunc)
    {
        // Reset cancels any pending StartClose and rewires the callbacks, so replaying an effect
        // that is still running starts it cleanly.
        Reset();
        gameObject.SetActive(true);
        m_LvLabel.text = lv.ToString();

        // The card's own label is hidden for the whole effect and shown again in OnEndTwAlphaTxt.
        cardContent.m_TextLabel.gameObject.SetActive(false);
        m_CardContent = cardContent;
        m_OnEndFunc = onEndFunc;

        m_TwAlphaTxt.Play(true);
        m_TwAlphaTxt.Reset();

        m_TwScaleTxt.Play(true);
        m_TwScaleTxt.Reset();

        m_LevelUpAni.enabled = true;

        m_TwScaleCard.Play(true);
        m_TwScaleCard.Reset();

        m_TwScaleBg.Play(true);
        m_TwScaleBg.Reset();

        CSoundManager.Instance.PlaySound("snd_upgrade_levelup", true);
    }

    public void Init()
    {
        if(IsInit == true)
            return;

        m_LevelUpAni = m_LevelUp.GetComponent<UISpriteAnimation>();
        m_TwColorLvLabel = m_LvLabel.GetComponent<TweenColor>();
        m_TwAlphaLights = m_LightsObj.GetComponent<TweenAlphaGroup>();
        m_TwRotLights = m_LightsObj.GetComponent<Tween360Rotation>();
        m_LightsAnis = m_LightsObj.GetComponentsInChildren<UISpriteAnimation>(true);

        // Saves the delay and fade duration set in the inspector, because StartClose overwrites
        // both and Reset has to put them back.
        m_TwScaleBgDelay = m_TwScaleBg.delay;
        m_TwAlphaTxtDuration = m_TwAlphaTxt.duration;
        Reset();
        IsInit = true;
    }

    void OnStartTwColorLvLabel(UITweener tw)
    {
        m_TwColorLvLabel.Play(true);
        m_TwColorLvLabel.Reset();
    }

    void OnStartTwAlphaLights(UITweener tw)
    {
        m_TwAlphaLights.gameObject.SetActive(true);
        foreach(var ani in m_LightsAnis)
        {
            ani.enabled = true;
        }

        m_TwAlphaLights.Play(true);
        m_TwAlphaLights.Reset();
    }

    void OnStartTwRotLights(UITweener tw)
    {
        m_TwRotLights.Play(true);
        m_TwRotLights.Reset();

        // Schedules the close m_LifeTime seconds (1 by default) after the lights start rotating.
        Invoke("StartClose", m_LifeTime);
    }

    public void Reset()
    {
        // Drops a StartClose still waiting from an earlier run.
        CancelInvoke();
        m_LevelUpAni.Reset();
        m_LevelUpAni.enabled = false;

        m_TwColorLvLabel.enabled = false;
        m_TwColorLvLabel.color = m_TwColorLvLabel.from;
        m_TwAlphaTxt.enabled = false;
        m_LevelUp.alpha = 0.0f;
        m_LvLabel.alpha = 0.0f;
        m_TwScaleTxt.enabled = false;
        m_TwScaleTxt.scale = m_TwScaleTxt.from;
        m_TwAlphaTxt.duration = m_TwAlphaTxtDuration;

        m_TwScaleCard.enabled = false;
        m_TwScaleCard.scale = Vector3.one;

        m_TwScaleBg.enabled = false;
        // The background starts at zero scale so its scale-in grows it from nothing.
        m_TwScaleBg.scale = Vector3.zero;
        m_TwScaleBg.delay = m_TwScaleBgDelay;

        m_TwRotLights.Reset();
        m_TwRotLights.enabled = false;
        m_TwAlphaLights.enabled = false;
        m_TwAlphaLights.alpha = 0.0f;
        foreach(var ani in m_LightsAnis)
        {
            ani.Reset();
            ani.enabled = false;
        }
        m_LightsObj.SetActive(false);

        // Callback chain: the title scale-in starts the label colour tween, the background
        // scale-in starts the lights, and the lights fade-in starts the rotation and the close
        // timer. The title fade has no callback here, so fading in does not end the effect.
        m_TwScaleTxt.onFinished = OnStartTwColorLvLabel;
        m_TwAlphaTxt.onFinished = null;
        m_TwScaleBg.onFinished = OnStartTwAlphaLights;
        m_TwAlphaLights.onFinished = OnStartTwRotLights;
    }

    void OnEndTwAlphaTxt(UITweener tw)
    {
        m_TwAlphaTxt.alpha = 0.0f;
        if(m_CardContent != null)
        {
            m_CardContent.m_TextLabel.gameObject.SetActive(true);
        }
        if(m_OnEndFunc != null)
        {
            m_OnEndFunc();
        }

        // Runs after the end callback, so the callback still sees the effect object active.
        gameObject.SetActive(false);
    }

    void OnEndTwScaleBg(UITweener tw)
    {
        m_TwScaleBg.scale = Vector3.zero;
    }

    void OnEndTwAlphaLights(UITweener tw)
    {
        foreach(var ani in m_LightsAnis)
        {
            ani.enabled = false;
        }
        m_LightsObj.SetActive(false);
    }

    void StartClose()
    {
        m_TwColorLvLabel.enabled = false;
        m_TwColorLvLabel.color = m_TwColorLvLabel.from;

        //Title Text
        m_TwAlphaTxt.onFinished = OnEndTwAlphaTxt;
        // Gives the fade-out the same length as the scale-out so both finish together.
        m_TwAlphaTxt.duration = m_TwScaleTxt.duration;
        m_TwAlphaTxt.Play(false);
        m_TwAlphaTxt.Reset();
        m_TwScaleTxt.onFinished = null;
        m_TwScaleTxt.Play(false);
        m_TwScaleTxt.Reset();

        //Background 
        m_TwScaleBg.onFinished = OnEndTwScaleBg;
        m_TwScaleBg.delay = 0.0f;
        m_TwScaleBg.Play(false);
        m_TwScaleBg.Reset();

        m_TwRotLights.Reset();
        m_TwRotLights.enabled = false;
        m_TwAlphaLights.onFinished = OnEndTwAlphaLights;
        m_TwAlphaLights.Play(false);
        m_TwAlphaLights.Reset();


        //Card Player
        m_TwScaleCard.Play(true);
        m_TwScaleCard.Reset();
    }
}
