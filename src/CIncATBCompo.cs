/*
 * Advances a card's ATB gauge on fixed steps. SetATB supplies the card and callbacks, and must
 * come before Play or InitATB, since neither checks for null. While playing, each 0.025 s of fixed
 * time increments the card's ATB, clears its extra-action flag and fires both callbacks.
 */
using System;
using UnityEngine;

public class CIncATBCompo : MonoBehaviour
{
    private const float c_fTickTime = 0.025f;   // 1초를 40등분

    private Card m_CardInfo;
    
    bool m_bPlay;
    float m_fTickTime;
    System.Action m_ActionATBUpdate;
    System.Action m_ActionHPUpdate;
    System.Action m_ActionCompleteMaxATB;

    
    public void SetATB(Card CardInfo, System.Action ActionATBUpdate, System.Action ActionHPUpdate)
    {
        m_CardInfo = CardInfo;
        m_ActionATBUpdate = ActionATBUpdate;
        m_ActionHPUpdate = ActionHPUpdate;
    }

    public void Play()
    {
        m_bPlay = true;
        m_fTickTime = 0f;
    }

    public void Stop()
    {
        m_bPlay = false;
    }

    void FixedUpdate()
    {
        if (!m_bPlay)
            return;

        m_fTickTime += Time.fixedDeltaTime;

        if (m_fTickTime >= c_fTickTime)
        {
            // Zeroing instead of subtracting drops leftover time: with fixedDeltaTime 0.02, ticks
            // fire at 0.04 s, not 0.025 s.
            m_fTickTime = 0f;

            m_CardInfo.IncATB();
            m_CardInfo.HaveOneMoreAction = false;
            
            m_ActionATBUpdate();
            m_ActionHPUpdate();
        }
    }

    /// <summary>
    /// Stops ticking before resetting, so the gauge stays at its start value.
    /// </summary>
    public void InitATB()
    {
        m_bPlay = false;

        m_CardInfo.InitATB();
        m_ActionATBUpdate();
    }
}
