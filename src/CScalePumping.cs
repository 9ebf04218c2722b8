/*
 * Pulses the object's scale by chaining a max tween and a min tween through onFinished, counting
 * one pump each time the min tween finishes. When m_nPumpingCount pumps are done or m_fPumpingTime
 * passes, FixedUpdate stops the tweens and holds m_PauseScale. Once m_fTotalTime passes, it
 * resets, calls the end action and disables itself, and deactivates the object if it has a
 * UILabel. Enabling restarts the cycle from zero.
 */
using UnityEngine;
using System;

public class CScalePumping : MonoBehaviour 
{
	public TweenScale TScaleMax;
	public TweenScale TScaleMin;
	
	public float m_fPumpingTime;
	public float		m_fTotalTime;
	public int		m_nPumpingCount;
    public Vector3 m_PauseScale;
	
	float m_fLocalTime;
	int	m_nCount;

    Action EndPumpingAction;

	void Start()
	{
		TScaleMax.enabled = true;
		TScaleMax.onFinished = TScaleMaxComplete;
	}
	
	void OnEnable()
	{
        Initialize();
		TScaleMax.enabled = true;
		TScaleMax.onFinished = TScaleMaxComplete;
		TScaleMax.Reset();
		TScaleMin.Reset();
        // A tweenFactor of 0 puts both tweens back at their starting point.
        TScaleMax.tweenFactor = 0.0f;
        TScaleMin.tweenFactor = 0.0f;
	}

    void OnDisable()
    {
        // Clears the counters and stops both tweens, so the next enable starts clean.
        Initialize();

     
        TScaleMax.enabled = false;
        TScaleMin.enabled = false;
    }

    public void SetEndAction(Action EndAction)
    {
        EndPumpingAction = EndAction;
    }
	
	void TScaleMaxComplete(UITweener Tweener)
	{
		if (m_nCount < m_nPumpingCount)
		{
			TScaleMin.enabled = true;
			TScaleMin.onFinished = TScaleMinComplete;
		}
	}

	void TScaleMinComplete(UITweener Tweener)
	{
		m_nCount++;

		if (m_nCount < m_nPumpingCount)
		{
			TScaleMax.enabled = true;
			TScaleMax.onFinished = TScaleMaxComplete;
		}
	}

	void FixedUpdate()
	{
		m_fLocalTime += Time.fixedDeltaTime;
		
		if (m_nCount >= m_nPumpingCount || m_fLocalTime >= m_fPumpingTime)
		{
			TScaleMax.enabled = false;
			TScaleMin.enabled = false;
            transform.localScale = m_PauseScale;

            // The pause scale is held between the pumping limit and the total: with 1s of pumping
            // and 3s total, the scale stays paused for 2s before the end.
            if (m_fLocalTime >= m_fTotalTime)
            {
                Initialize();
              
                if (null != EndPumpingAction)
                {
                    EndPumpingAction();
                }

                enabled = false;

                // Only objects carrying a UILabel are deactivated; others stay visible at the
                // pause scale.
                if(null != transform.GetComponent<UILabel>())
                 gameObject.SetActive(false);
            }
		}
	}

	public void Initialize()
	{
		m_fLocalTime = 0;
		m_nCount = 0;
	}
}
