/*
 * Flies a material card in two legs with its TweenTransform. Play moves it from where it is to
 * m_StopTrans over 0.5 s after an optional delay. On arrival it heads for m_DestinationTrans (0.2
 * s delay, 0.2 s duration) and plays the start effect. On the second arrival it restores its
 * original local pose, hides itself and calls OnFinished.
 */
using UnityEngine;
using System;

public class EnchantMatPerfomBehaviour : MonoBehaviour
{
    public Transform m_StopTrans;
    public Transform m_DestinationTrans;

    public UISpriteAnimationInstant m_PerfomStartEff;

    Vector3 m_OriPos;
    Quaternion m_OriRot;
    Vector3 m_OriScale;

    bool m_IsStarted = false;
    public Action OnFinished
    {
        get;
        set;
    }

    void Start()
    {
        if(m_IsStarted == false)
        {
            // The pose is saved only on the first Start, so every run returns to the same starting
            // pose.
            m_OriPos = transform.localPosition;
            m_OriRot = transform.localRotation;
            m_OriScale = transform.localScale;

            m_IsStarted = true;
        }
    }

    public void Play(float delay = 0.0f)
    {
        if(m_IsStarted == false)
            Start();

        gameObject.SetActive(true);
        var tw = GetComponent<TweenTransform>();
        tw.from = transform;
        tw.to = m_StopTrans;
        tw.delay = delay;
        tw.duration = 0.5f;
        // Each leg swaps the tween's target, timing and callback, so the same tween drives both
        // legs one after the other.
        tw.onFinished = OnArriveStop;
        tw.Play(true);
        tw.Reset();
    }

    void PlayEff()
    {
        m_PerfomStartEff.Reset();
    }

    void OnArriveStop(UITweener tween)
    {
        var tw = tween as TweenTransform;
        tw.from = transform;
        tw.to = m_DestinationTrans;
        tw.delay = 0.2f;
        tw.duration = 0.2f;
        tw.onFinished = OnArriveDestination;
        tw.Play(true);
        tw.Reset();

        PlayEff();
    }

    void OnArriveDestination(UITweener tween = null)
    {
        transform.localPosition = m_OriPos;
        transform.localRotation = m_OriRot;
        transform.localScale = m_OriScale;
        gameObject.SetActive(false);
        if(OnFinished != null)
            OnFinished();
    }

    public void Stop()
    {
        if(m_IsStarted == false)
            return;

        // Clearing OnFinished means a stopped run never reports finishing, so callers must set it
        // again before the next Play.
        OnFinished = null;
        m_PerfomStartEff.gameObject.SetActive(false);
        m_PerfomStartEff.enabled = false;
        var tw = GetComponent<TweenTransform>();
        // Removing the callback ends the leg chain, so a half-finished flight does not start its
        // next leg.
        tw.onFinished = null;
        tw.enabled = false;
        transform.localPosition = m_OriPos;
        transform.localRotation = m_OriRot;
        transform.localScale = m_OriScale;
    }
}
