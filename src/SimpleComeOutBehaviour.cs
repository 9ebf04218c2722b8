/*
 * Slides the object with its TweenPosition, forward to open and in reverse to close, and runs a
 * one-shot end callback when the motion finishes or the component is disabled. While any instance
 * sharing the same m_ScreenCover is moving, that cover stays active. The static registry keeps a
 * set of moving instances per cover and hides the cover when the set empties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// @ingame UI의 위치 이동 애니메이션을 지원하는 동작 스크립트.
// @see UIEffectsMove
// @see BattleUIEffectsMove
public class SimpleComeOutBehaviour : MonoBehaviour
{
    public System.Action OnEndOpenFunc { get; set; }
    public System.Action OnEndCloseFunc { get; set; }

    public bool IsOpen;

    public GameObject m_ScreenCover; // 해당 오브젝트가 출력되는 동안 입력 차단
    private System.Action m_OnEndFunc;
    static Dictionary<GameObject, HashSet<SimpleComeOutBehaviour>> m_Registry = new Dictionary<GameObject, HashSet<SimpleComeOutBehaviour>>();

    protected void Awake()
    {
        var pos = GetComponent<TweenPosition>();
        pos.onFinished = (tween) =>
        {
            Deregister();
        };
    }

    protected void Start()
    {
        if (!IsOpen)
        {
            var pos = GetComponent<TweenPosition>();
            pos.position = pos.from;
        }
    }

    public virtual void setOpen()                // 여는 시작
    {
        IsOpen = true;
        // The callback is captured now, so reassigning OnEndOpenFunc during the motion does not
        // affect this run.
        m_OnEndFunc = OnEndOpenFunc;

        Register();
        open(true);
    }

    public virtual void setClose()               // 닫히는 시작
    {
        IsOpen = false;
        m_OnEndFunc = OnEndCloseFunc;

        Register();
        open(false);
    }

    /// <summary>
    /// 이동 로직
    /// </summary>
    protected void open(bool flag)
    {
        var pos = GetComponent<TweenPosition>();
        pos.Play(flag);
        pos.Reset();
    }


    protected void Register()
    {
        if (m_ScreenCover != null)
        {
            HashSet<SimpleComeOutBehaviour> hashSet = null;
            if (!m_Registry.TryGetValue(m_ScreenCover, out hashSet))
            {
                hashSet = new HashSet<SimpleComeOutBehaviour>();
                m_Registry.Add(m_ScreenCover, hashSet);
            }
            // A set, so registering twice before finishing counts once.
            hashSet.Add(this);

            m_ScreenCover.SetActive(true);
        }
    }

    protected void Deregister()
    {
        if (m_ScreenCover != null)
        {
            HashSet<SimpleComeOutBehaviour> hashSet = null;
            if (!m_Registry.TryGetValue(m_ScreenCover, out hashSet))
            {
                m_ScreenCover.SetActive(false);
                return;
            }
            else
            {
                hashSet.Remove(this);
                if (0 == hashSet.Count)
                {
                    m_ScreenCover.SetActive(false);
                }
            }
        }

        // The callback is cleared before it runs, so the tween finish and a later OnDisable cannot
        // fire it twice.
        if (m_OnEndFunc != null)
        {
            var onEnd = m_OnEndFunc;
            m_OnEndFunc = null;
            onEnd();
        }
    }

    protected void OnDisable()
    {
        // Disabling mid-motion still releases the cover and runs the pending callback.
        Deregister();
    }
}
