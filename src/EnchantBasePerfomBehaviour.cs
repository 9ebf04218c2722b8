/*
 * Plays a two-stage enchant effect on the base card. Play runs every first-stage tweener. When the
 * first tweener finishes, objects with alpha tweens are hidden and every second-stage sprite
 * animation restarts. When the first second-stage effect finishes, OnFinished is called.
 * Limit-break effects are started separately by index, and Stop resets the tweeners and hides the
 * effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnchantBasePerfomBehaviour : MonoBehaviour
{
    public List<UITweener> m_1stTweeners = new List<UITweener>();
    public List<UISpriteAnimationInstant> m_2ndEffects = new List<UISpriteAnimationInstant>();
    public List<UISpriteAnimationInstant> m_LimitBreakEffects = new List<UISpriteAnimationInstant>();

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
            // Only element 0 of each list gets a callback, so the stages move on with that
            // element's timing.
            if(m_1stTweeners.Count > 0)
                m_1stTweeners[0].onFinished = On1stFinished;

            if(m_2ndEffects.Count > 0)
                m_2ndEffects[0].OnFinished = On2ndFinished;

            m_IsStarted = true;
        }
    }

    public void Play(int pingPongCnt = 0)
    {
        if(m_IsStarted == false)
            Start();

        foreach(var tw in m_1stTweeners)
        {
            tw.gameObject.SetActive(true);
            // Every first-stage tweener gets the same ping-pong count, which lengthens stage one
            // evenly.
            tw.pingPongCount = pingPongCnt;
            tw.Play(true);
            tw.Reset();
        }
    }

    void On1stFinished(UITweener tween)
    {
        foreach(var tw in m_1stTweeners)
        {
            if(tw is TweenAlpha)
                tw.gameObject.SetActive(false);
        }

        foreach(var effect in m_2ndEffects)
        {
            effect.Reset();
        }
    }

    void On2ndFinished()
    {
        if(OnFinished != null)
            OnFinished();
    }

    public void PlayLimitBreakEffect(List<int> idxs)
    {
        if(idxs == null || idxs.Count < 1)
            return;

        foreach(var idx in idxs)
        {
            // Indexes at or past the end of m_LimitBreakEffects are skipped.
            if(idx < m_LimitBreakEffects.Count)
            {
                m_LimitBreakEffects[idx].Reset();
            }
        }
    }

    public void Stop()
    {
        // Stop before any Start does nothing, because no callbacks or effects have been set up
        // yet.
        if(m_IsStarted == false)
            return;

        foreach(var tw in m_1stTweeners)
        {
            if(tw is TweenAlpha)
                tw.gameObject.SetActive(false);
            else if(tw is TweenScale)
            {
                var scale = tw as TweenScale;
                scale.scale = Vector3.one;
                scale.enabled = false;
            }
        }

        foreach(var effect in m_2ndEffects)
        {
            effect.gameObject.SetActive(false);
            effect.enabled = false;
        }
    }
}
