/*
 * Plays a chained evolution animation for either a character card or a spirit stone, then invokes
 * the caller's callback once. Each StartEvolutionEffect overload first resets every tween and
 * object. It then fills the before, after and material slots and calls ShowWheel. From there, each
 * step sets the next step as a tween's onFinished: wheel, before item, materials, dummy fades and
 * spins, flash, wheel bounce with the after item, and a final scale that calls StopCrossLight.
 * m_charEvolf picks the character or spirit stone objects at every branch, and two flags let only
 * one cross-light coroutine start per play.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EvolutionEffect : MonoBehaviour
{
	public GameObject m_befCha;
	public GameObject m_aftCha;
	public GameObject m_befSS;
	public GameObject m_aftSS;

	public GameObject m_Chars;
	public GameObject m_CharSlots;
	public GameObject m_SSs;

	public GameObject m_wheel;
	public GameObject m_wheel_in;

	public GameObject m_Flash;
	public GameObject m_StarSpread;

	public List<GameObject> m_mats = new List<GameObject>();
	public List<GameObject> m_matSSs = new List<GameObject>();
	public List<GameObject> m_dummyMats = new List<GameObject>();
	public GameObject m_DummyAft;
	public GameObject m_DummyAft_in;

	/// <summary>
	/// Lights are reused: the coroutine restarts only those whose object is inactive. Each restart
	/// gets a rotation drawn from rotMin–rotMax and a scale drawn from scaleMin–scaleMax.
	/// </summary>
	public List<CrossLightEffect> m_CrossLights = new List<CrossLightEffect>();
	public float rotMin = 0.0f;
	public float rotMax = 90.0f;

	public float scaleMin = 0.1f;
	public float scaleMax = 1.0f;

    #region Callback
	/// <summary>
	/// StopCrossLight invokes this and then clears it, so it runs at most once per play.
	/// </summary>
	private Action m_onFinish = null;
	/// <summary>
	/// True for a character play and false for a spirit stone play. Every later step reads it to
	/// choose m_befCha, m_aftCha and m_mats or their SS counterparts.
	/// </summary>
	private bool m_charEvolf = true;
    #endregion

    // Use this for initialization
	void Start()
    {

	}

	// Update is called once per frame
	void Update()
    {
	    
	}

    public void StartEvolutionEffect(InvenCard bef, InvenCard aft, List<InvenCard> mats, Action onFinish)
    {
        // ResetEffect hides both object sets and rewinds the tweens, so each play starts from
        // rewound tweens with only this kind's objects re-shown.
        ResetEffect();
		m_charEvolf = true;
        m_Chars.SetActive(true);
        m_CharSlots.SetActive(true);

		m_onFinish = onFinish;
        
        // This object is activated before the lookup because GetComponentInChildren without an
        // argument skips inactive objects. The still-hidden after object is searched with
        // includeInactive true instead.
        m_befCha.SetActive(true);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_befCha.GetComponentInChildren<UISprite>(), bef);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_aftCha.GetComponentsInChildren<UISprite>(true)[0], aft);

		// Every slot is shown, and slots past the end of mats get a null atlas so they draw
		// nothing. For example, 4 slots and 2 materials leave slots 2 and 3 blank. mats must not
		// be null.
		for (int n = 0; n < m_mats.Count; n++)
        {
			m_mats[n].SetActive(true);
            if (n < mats.Count)
            {
                Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_mats[n].GetComponentInChildren<UISprite>(), mats[n]);
            }
            else
            {
                m_mats[n].GetComponentInChildren<UISprite>().atlas = null;
            }
		}

        ShowWheel();
    }

    public void StartEvolutionEffect(SpiritStone bef, SpiritStone aft, List<SpiritStone> mats, Action onFinish)
    {
        ResetEffect();
		m_charEvolf = false;
		m_SSs.SetActive(true);

		m_onFinish = onFinish;
        
        m_befSS.SetActive(true);
        m_befSS.GetComponentInChildren<SpiritStoneBehaviour>().StoneInfo = bef;
        m_aftSS.GetComponentsInChildren<SpiritStoneBehaviour>(true)[0].StoneInfo = aft;
        
		for(int n = 0; n < m_matSSs.Count; n++)
        {
			m_matSSs[n].SetActive(true);
			// Same slot rule as the character overload, with a null StoneInfo marking an empty
			// slot.
			if(n < mats.Count)
			
				m_matSSs[n].GetComponentsInChildren<SpiritStoneBehaviour>(true)[0].StoneInfo = mats[n];
			else
                m_matSSs[n].GetComponentsInChildren<SpiritStoneBehaviour>(true)[0].StoneInfo = null;
		}

        ShowWheel();
    }

    private void ShowWheel()
    {
        // The wheel's scale tween drives the chain through onFinished; its alpha tween runs
        // alongside without a callback.
        var tweenScale = m_wheel.GetComponent<TweenScale>();
        tweenScale.onFinished = ShowBefMat;
        tweenScale.Reset();
        tweenScale.Play(true);

        var tweenAlpha = m_wheel.GetComponent<TweenAlpha>();
        tweenAlpha.Reset();
        tweenAlpha.Play(true);
    }

    private void ShowBefMat(UITweener tw)
    {
        CSoundManager.Instance.PlaySound("snd_info_evolution", true);

    	GameObject befGO = m_charEvolf ? m_befCha : m_befSS;
        var tweenScale = befGO.GetComponent<TweenScale>();
        tweenScale.onFinished = ShowMats;
        tweenScale.Reset();
        tweenScale.Play(true);

        var tweenAlpha = befGO.GetComponent<TweenAlpha>();
        tweenAlpha.Reset();
        tweenAlpha.Play(true);
    }

    private void ShowMats(UITweener tw)
    {
    	// Only the first material's scale tween gets ShowDummy, so the next step fires once
    	// however many slots there are. With no material objects the sequence stops here and the
    	// finish callback never runs.
    	bool bf = true;
    	var mats = m_charEvolf ? m_mats : m_matSSs;
		foreach (var mat in mats)
        {
        	mat.SetActive(true);
        	TweenScale ts = mat.GetComponent<TweenScale>();

        	if(bf)
			{
				ts.onFinished = ShowDummy;
				bf = false;
			}
        	ts.Reset();
			ts.Play(true);

        	TweenAlpha ta = mat.GetComponent<TweenAlpha>();
        	ta.Reset();
        	ta.Play(true);
        }
    }

    /// <summary>
    /// Runs 0.1 s after ShowDummy through Invoke, which finds it by name, and again from each
    /// StartDummyHide.
    /// </summary>
    private void ShowFlash()
    {
		TweenAlpha ta = m_Flash.GetComponent<TweenAlpha>();
		ta.Reset();
		ta.Play(true);
    }

    private		void			ShowDummy(UITweener tw)
    {
		// Each dummy's alpha group calls StartDummyRotation when it finishes, so that method runs
		// once per dummy.
		foreach(var dummy in m_dummyMats)
		{
			TweenAlphaGroup tg = dummy.GetComponent<TweenAlphaGroup>();
			tg.onFinished = StartDummyRotation;
			tg.Reset();
			tg.Play(true);
		}
        Invoke("ShowFlash", 0.1f);
    }

	/// <summary>
	/// Runs once per dummy. It clears and hides the material slots (repeat runs redo the same),
	/// spins the dummy that just finished (tw.gameObject), and starts the cross-light coroutine
	/// only on the first call, guarded by m_lightEffectF.
	/// </summary>
	private		void			StartDummyRotation(UITweener tw)
	{
		var mats = m_charEvolf ? m_mats : m_matSSs;
		foreach (var mat in mats)
		{
		    if(mat.activeSelf)
		    {
                if (m_charEvolf)
                {
                    mat.GetComponentInChildren<UISprite>().atlas = null;
                }
                else
                {
                    mat.GetComponentInChildren<SpiritStoneBehaviour>().StoneInfo = null;
                }
		    }
            
			mat.SetActive(false);
		}

		Tween360Rotation tt = tw.gameObject.GetComponent<Tween360Rotation>();
		tt.onFinished = StartDummyHide;
		tt.Reset();
		tt.Play(true);


		if (m_lightEffectF == false)
        {
			m_lightEffectF = true;
			m_lightEffectEnd = false;
			StartCoroutine(StartCrossLight());
		}
	}

    /// <summary>
    /// Set on the first StartDummyRotation of a play and cleared by ResetEffect, so only one
    /// StartCrossLight coroutine starts per play.
    /// </summary>
    private bool m_lightEffectF = false;
    /// <summary>
    /// Loop flag for StartCrossLight. It is cleared when the coroutine starts and set by
    /// StopCrossLight or ResetEffect to end the spawning loop.
    /// </summary>
    private bool m_lightEffectEnd = false;

	private		void			StopCrossLight()
	{
        // Setting the flag only ends the spawning loop; lights already running are left to finish.
        m_lightEffectEnd = true;
        m_StarSpread.gameObject.SetActive(false);
        m_StarSpread.particleSystem.Stop();

        if(m_onFinish != null)
        {
            m_onFinish();
            m_onFinish = null;
        }
    }

	private		IEnumerator		StartCrossLight()
	{
		// Each pass waits 0.1 s, then restarts each inactive light after a further 0.1 s wait. For
		// example, three idle lights start 0.2, 0.3 and 0.4 s after the pass begins.
		while(m_lightEffectEnd == false)
		{
			yield return new WaitForSeconds(0.1f);

			foreach(var light in m_CrossLights)
			{
				if(light.gameObject.activeSelf == false)
				{
					yield return new WaitForSeconds(0.1f);
					light.StartCrossLight(UnityEngine.Random.RandomRange(rotMin, rotMax), UnityEngine.Random.RandomRange(scaleMin, scaleMax));
				}
			}
		}

		// After the loop ends, n-- makes the same index be rechecked every 0.1 s until that
		// light's object goes inactive. The coroutine therefore ends only once all lights have.
		for(int n = 0; n <m_CrossLights.Count; n++)
		{
			if(m_CrossLights[n].gameObject.activeSelf == true)
			{
				yield return new WaitForSeconds(0.1f);
				n--;
			}
		}
	}

    

	private		void			StartDummyHide(UITweener tw)
	{
		ShowFlash();

		var tweenScale = tw.gameObject.GetComponent<TweenScale>();
        // Every dummy reaches here, but only one whose name ends in "1" is given StartWheelBounce.
        // This way the wheel bounce and the after-item reveal start once.
        if (tw.gameObject.name.EndsWith("1"))
        {
            tweenScale.onFinished = StartWheelBounce;
        }
        tweenScale.Reset();
        tweenScale.Play(true);

	}

	private		void			StartWheelBounce(UITweener tw)
	{
		// Starts the after reveal in parallel with the inner wheel's bounce; the end of the bounce
		// starts the star particles.
		StartEvolAfter();
		
		var tweenScale = m_wheel_in.GetComponent<TweenScale>();
        tweenScale.onFinished = StartStarSpread;
        tweenScale.Reset();
        tweenScale.Play(true);
	}

	private		void			StartStarSpread(UITweener tw)
	{
		m_StarSpread.gameObject.SetActive(true);
		m_StarSpread.particleSystem.Play();
	}

	private		void			StartEvolAfter()
	{
        // Swaps the before item for the after item; m_DummyAft_in's scale tween then leads to
        // StartDummyAftHide.
        if (m_charEvolf)
        {
            m_befCha.SetActive(false);
            m_aftCha.SetActive(true);
        }
        else
        {
            m_befSS.SetActive(false);
            m_aftSS.SetActive(true);
        }
        m_DummyAft_in.SetActive(true);
        var tweenScale = m_DummyAft_in.GetComponent<TweenScale>();
        tweenScale.onFinished = StartDummyAftHide;
        tweenScale.Reset();
        tweenScale.Play(true);

	}
	
	private		void			StartDummyAftHide(UITweener tw)
	{
		var tweenScale = m_DummyAft.GetComponent<TweenScale>();
        tweenScale.Reset();
        tweenScale.Play(true);

        var go = m_charEvolf ? m_aftCha : m_aftSS;
		tweenScale = go.GetComponent<TweenScale>();
		// The after item's scale tween is the last link: its end stops the lights, hides the stars
		// and invokes the caller's callback. The lambda drops the tween argument, which
		// StopCrossLight doesn't take.
		tweenScale.onFinished = (t) => { StopCrossLight(); };
		tweenScale.Reset();
		tweenScale.Play(true);

        var tweenAlpha = m_DummyAft.GetComponent<TweenAlpha>();
        tweenAlpha.Reset();
        tweenAlpha.Play(true);
	}

    /// <summary>
    /// Public so the popup can rewind the effect on close. It sets m_lightEffectEnd true so any
    /// running cross-light coroutine leaves its loop. It also hides both object sets, which
    /// StartEvolutionEffect then re-shows for one kind.
    /// </summary>
    public void ResetEffect()
    {
        m_lightEffectF = false;
        m_lightEffectEnd = true;

        m_befCha.SetActive(false);
        m_aftCha.SetActive(false);
        m_befSS.SetActive(false);
        m_aftSS.SetActive(false);
        m_StarSpread.gameObject.SetActive(false);
        m_StarSpread.particleSystem.Stop();
        m_DummyAft_in.SetActive(false);

        m_wheel.GetComponent<TweenScale>().ResetAndStop();
        m_befCha.GetComponent<TweenScale>().ResetAndStop();
        m_aftCha.GetComponent<TweenScale>().ResetAndStop();
        m_befSS.GetComponent<TweenScale>().ResetAndStop();
        m_aftSS.GetComponent<TweenScale>().ResetAndStop();
        m_wheel_in.GetComponent<TweenScale>().ResetAndStop();
        m_DummyAft_in.GetComponent<TweenScale>().ResetAndStop();
        m_DummyAft.GetComponent<TweenScale>().ResetAndStop();

        m_wheel.GetComponent<TweenAlpha>().ResetAndStop();
        m_befCha.GetComponent<TweenAlpha>().ResetAndStop();
        m_befSS.GetComponent<TweenAlpha>().ResetAndStop();
        m_Flash.GetComponent<TweenAlpha>().ResetAndStop();
        m_DummyAft.GetComponent<TweenAlpha>().ResetAndStop();

        foreach (var mat in m_mats)
        {
            mat.SetActive(false);
            mat.GetComponent<TweenScale>().ResetAndStop();
            mat.GetComponent<TweenAlpha>().ResetAndStop();
        }
        foreach (var mat in m_matSSs)
        {
            mat.SetActive(false);
            mat.GetComponent<TweenScale>().ResetAndStop();
            mat.GetComponent<TweenAlpha>().ResetAndStop();
        }
        foreach (var mat in m_dummyMats)
        {
            mat.GetComponent<TweenAlphaGroup>().ResetAndStop();
            mat.GetComponent<Tween360Rotation>().ResetAndStop();
            mat.GetComponent<TweenScale>().ResetAndStop();
        }
        // Lights are hidden directly; the cross-light coroutine treats an inactive light as free
        // to restart.
        foreach (var item in m_CrossLights)
        {
            item.gameObject.SetActive(false);
        }

        m_Chars.SetActive(false);
        m_CharSlots.SetActive(false);
        m_SSs.SetActive(false);
    }

	private		void			OnClickEnd()
	{
	}
}
