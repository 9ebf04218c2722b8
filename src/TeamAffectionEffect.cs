/*
 * Drives the team affection result animation in three variants: fail, success, and a larger third
 * success. Fail scales in a main heart and then hands the callbacks to that heart's
 * FailHeartEffect. Both success variants drop falling hearts one at a time and spawn random cross
 * lights for 0.8 s. When the last falling heart finishes, the variant's main heart starts and
 * receives the callbacks. The callbacks wait in fields between the start call and the tween finish
 * that passes them on, and ResetEffect returns every part to its starting state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamAffectionEffect : MonoBehaviour {

	public GameObject m_FailMainHtP = null;
	public FailHeartEffect m_FailMainHt = null;
	public GameObject m_FailSubHtP = null;

	public UISpriteAnimationInstant m_FlashRing = null;

	public GameObject m_SuccessMainHtP = null;
	public SuccessHeartEffect m_SuccessMainHt = null;
	public GameObject m_SuccessSubHtP = null;
	public GameObject m_Success3MainHtP = null;
	public SuccessHeartEffect m_Success3MainHt = null;
	public GameObject m_Success3SubHtP = null;
	public List<CrossLightEffect> m_CrossLights = new List<CrossLightEffect>();
	public List<GameObject> m_FallingHearts = new List<GameObject>();
	
	public float rotMin = 0;
	public float rotMax = 90f;
	public float scaleMin = 0.1f;
	public float scaleMax = 1f;

	public GameObject m_Wheel = null;
	public GameObject m_PinkRing = null;
	/// <summary>
	/// Set by StopCrossLight 0.8 s after a success start; it ends the spawning loop in
	/// StartCrossLight.
	/// </summary>
	bool m_lightEffectEnd = false;

	bool m_Success3 = false;

	/// <summary>
	/// Counts finished falling hearts, and reaching m_FallingHearts.Count starts the main heart;
	/// only ResetEffect sets it back to zero.
	/// </summary>
	int m_Fall_cnt;

	private System.Action m_onEndFunc;
	private System.Action m_onNumPointFunc;

	public void StartFailEffect(System.Action onNumPoint, System.Action onEnd)
	{
		m_onEndFunc = onEnd;
		m_onNumPointFunc = onNumPoint;
		CSoundManager.Instance.PlaySound("snd_love_fail");
		
		m_FailMainHtP.SetActive(true);
		TweenScale scale = m_FailMainHtP.GetComponent<TweenScale>();
		scale.onFinished = this.StartMainFailHt;
		scale.Reset();
		scale.Play(true);

		TweenAlphaGroup alpha = m_FailMainHtP.GetComponent<TweenAlphaGroup>();
		alpha.Reset();
		alpha.Play(true);
		// The flash ring starts 0.8 s in, while the main heart scale tween is running.
		Invoke("StartFlashRing",0.8f);

		m_FailSubHtP.SetActive(true);
		FailHeartEffect[] heart = m_FailSubHtP.GetComponentsInChildren<FailHeartEffect>();
		foreach (var item in heart)
		{
			item.ResetEffect();
			item.StartFailHeart();
		}

	}

	void StartMainFailHt(UITweener tw)
	{
		FailHeartEffect heart = m_FailMainHt.GetComponentInChildren<FailHeartEffect>();
		heart.ResetEffect();
		// The callbacks pass to the main fail heart and are cleared here, so they are handed on
		// only once.
		heart.StartFailHeart(m_onNumPointFunc, m_onEndFunc);
		m_onEndFunc = null;
		m_onNumPointFunc = null;
	}

	public void StartSuccessEffect(System.Action onNumPoint, System.Action onEnd)
	{
		m_onEndFunc = onEnd;
		m_onNumPointFunc = onNumPoint;
		m_Success3 = false;
		CSoundManager.Instance.PlaySound("snd_love_success_part1");
		StartCoroutine(StartFallingHeart());
		
		StartCoroutine(StartCrossLight());

		m_SuccessSubHtP.SetActive(true);
		SuccessHeartEffect[] heart = m_SuccessSubHtP.GetComponentsInChildren<SuccessHeartEffect>();
		foreach (var item in heart)
		{
			item.ResetEffect();
			item.StartSuccessHeart();
		}

		Invoke("StopCrossLight",0.8f);


	}

	IEnumerator StartFallingHeart()
	{
		foreach (var item in m_FallingHearts)
		{
			item.SetActive(true);
			TweenTransform trans = item.GetComponent<TweenTransform>();
			// Each heart reports its own finish, and the number of finishes decides when the main
			// heart starts.
			trans.onFinished = delegate(UITweener tw) {
				StartCoroutine(DisableFallingHeart(tw));
			};

			trans.Reset();
			trans.Play(true);
			
			TweenAlpha alpha = item.GetComponent<TweenAlpha>();
			alpha.Reset();
			alpha.Play(true);

			Tween360Rotation rot = item.transform.parent.GetComponent<Tween360Rotation>();
			rot.Reset();
			rot.Play(true);
			// Hearts start 0.2 s apart; with 5 hearts the last one starts 0.8 s after the first.
			yield return new WaitForSeconds(0.2f);			
		}
	}

	IEnumerator DisableFallingHeart(UITweener obj)
	{
		m_Fall_cnt++;
		// Only the last heart to finish starts the main heart, and the branch follows the variant
		// flag set by the start method.
		if (m_Fall_cnt == m_FallingHearts.Count)
		{
			if (m_Success3)
			{
				StartMainSuccess3Ht();
			}
			else
			{
				StartMainSuccessHt();
				StartFlashRing();
			}
		}
		TweenAlpha alpha = obj.gameObject.GetComponent<TweenAlpha>();
		// Plays this heart's alpha tween in reverse so it fades back out.
		alpha.Play(false);
		yield return new WaitForSeconds(0.2f);
	}

	void StartMainSuccessHt()
	{
		m_SuccessMainHtP.SetActive(true);
		TweenScale scale = m_SuccessMainHtP.GetComponent<TweenScale>();
		scale.onFinished = delegate(UITweener tw) {
			// The callback fields are read when the scale tween finishes, not when it starts.
			m_SuccessMainHt.StartSuccessHeart(m_onNumPointFunc, m_onEndFunc);
		};
		scale.Reset();
		scale.Play(true);
	}

	void StartMainSuccess3Ht()
	{
		m_Success3MainHtP.SetActive(true);
		TweenScale scale = m_Success3MainHtP.GetComponent<TweenScale>();
		scale.onFinished = this.StartBigFlashRing; 
		scale.Reset();
		scale.Play(true);
	}

	void StopCrossLight()
	{
		m_lightEffectEnd = true;
	}

	IEnumerator StartCrossLight()
	{
		while (!m_lightEffectEnd)
		{
			yield return new WaitForSeconds(0.1f);
			// Each pass relaunches every cross light that has switched itself off, with a random
			// rotation in rotMin..rotMax and a random scale in scaleMin..scaleMax.
			foreach (var item in m_CrossLights)
			{
				if (item.gameObject.activeSelf == false)
				{
					yield return new WaitForSeconds(0.1f);
					item.StartCrossLight(Random.RandomRange(rotMin,rotMax),Random.RandomRange(scaleMin,scaleMax));
				}
			}
		}

		// Once spawning stops, decrementing i rechecks the same light every 0.1 s until it
		// switches off, so the coroutine ends only when all lights are off.
		for(int i=0; i< m_CrossLights.Count; i++)
		{
			if (m_CrossLights[i].gameObject.activeSelf == true)
			{
				yield return new WaitForSeconds(0.1f);
				i--;
			}
		}
			
	}

	void StartFlashRing()
	{
        // The normal flash ring is drawn at 2.7 times scale; the third success variant uses 4.7.
        m_FlashRing.transform.parent.localScale = Vector3.one * 2.7f;
		m_FlashRing.Reset();

	}

	/// <summary>
	/// Runs when the large main heart finishes scaling in, and starts the big flash ring, the heart
	/// pulse with the callbacks, the rotating pink ring and the wheel scale-in together.
	/// </summary>
	void StartBigFlashRing(UITweener tw)
	{
        m_FlashRing.transform.parent.localScale = Vector3.one * 4.7f;
        m_FlashRing.Reset();

		m_Success3MainHt.StartSuccessHeart(m_onNumPointFunc, m_onEndFunc);
		m_PinkRing.SetActive(true);
		Tween360Rotation rot = m_PinkRing.GetComponent<Tween360Rotation>();
		rot.Reset();
		rot.Play(true);
		
		TweenAlpha alpha = m_PinkRing.GetComponent<TweenAlpha>();
		alpha.Reset();
		alpha.Play(true);

		m_Wheel.SetActive(true);
			
		TweenScale scale = m_Wheel.GetComponent<TweenScale>();
		scale.Reset();
		scale.Play(true);
	}


	public void StartSuccess3Effect(System.Action onNumPoint, System.Action onEnd)
	{
		m_onEndFunc = onEnd;
		m_onNumPointFunc = onNumPoint;
		// DisableFallingHeart reads this flag to choose the large main heart.
		m_Success3 = true;
		CSoundManager.Instance.PlaySound("snd_love_success_part1");
		StartCoroutine(StartFallingHeart());
		
		StartCoroutine(StartCrossLight());

		m_Success3SubHtP.SetActive(true);
		SuccessHeartEffect[] heart = m_Success3SubHtP.GetComponentsInChildren<SuccessHeartEffect>();
		foreach (var item in heart)
		{
			item.ResetEffect();
			item.StartSuccessHeart();
		}
		Invoke("StopCrossLight",0.8f);
	}

	void ResetEffect()
	{
		m_Fall_cnt = 0;

		m_lightEffectEnd = false;
		
		m_FailMainHtP.SetActive(false);
		m_FailMainHtP.GetComponent<TweenScale>().Reset();
		m_FailMainHtP.GetComponent<TweenAlphaGroup>().Reset();
		m_FailMainHt.ResetEffect();
		
		m_FailSubHtP.SetActive(false);
		
		m_SuccessMainHtP.SetActive(false);
		m_SuccessMainHt.ResetEffect();
		
		m_SuccessSubHtP.SetActive(false);

		m_Success3MainHtP.SetActive(false);
		m_Success3MainHt.ResetEffect();
		
		m_Success3SubHtP.SetActive(false);
		
		m_FlashRing.enabled = false;

		m_PinkRing.SetActive(false);
		m_PinkRing.GetComponent<TweenRotation>().Reset();
		m_PinkRing.GetComponent<TweenAlpha>().Reset();

		m_Wheel.SetActive(true);
		m_Wheel.GetComponent<TweenScale>().Reset();

		foreach (var item in m_CrossLights)
		{
			item.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Replays the third success variant from a clean state, with no callbacks.
	/// </summary>
	void OnClickEnd()
	{
		ResetEffect();
		StartSuccess3Effect(null, null);
	}
}
