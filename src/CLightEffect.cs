/*
 * Pulses an object by chaining two scale tweens, max then min, through their onFinished callbacks.
 * One cycle is counted when the min tween finishes. FixedUpdate stops both tweens and deactivates
 * the object once m_nEffectCount cycles have completed or m_fTotalTime has passed. Enabling again
 * resets the counters and restarts the max tween.
 */
using UnityEngine;

public class CLightEffect : MonoBehaviour
{
	public TweenScale TScaleMax;
	public TweenScale TScaleMin;

	public float	m_fTotalTime;
	public int		m_nEffectCount;

	float m_fLocalTime;
	int	m_nCount;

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
	}
	
	void TScaleMaxComplete(UITweener Tweener)
	{
		// The min tween starts only while cycles remain.
		if (m_nCount < m_nEffectCount)
		{
			TScaleMin.enabled = true;
			TScaleMin.onFinished = TScaleMinComplete;
		}
	}

	void TScaleMinComplete(UITweener Tweener)
	{
		// A cycle is counted only after the shrinking half completes.
		m_nCount++;

		if (m_nCount < m_nEffectCount)
		{
			TScaleMax.enabled = true;
			TScaleMax.onFinished = TScaleMaxComplete;
		}
	}

	void FixedUpdate()
	{
		m_fLocalTime += Time.fixedDeltaTime;

		if (m_nCount >= m_nEffectCount || m_fLocalTime >= m_fTotalTime)
		{
			TScaleMax.enabled = false;
			TScaleMin.enabled = false;
			Initialize();
			// The component is set back to enabled after the object is deactivated, so OnEnable
			// runs again when the object is reactivated.
			enabled = false;
            gameObject.SetActive(false);
            enabled = true;
		}
	}

    private void Initialize()
    {
        m_fLocalTime = 0;
        m_nCount = 0;
    }
}
