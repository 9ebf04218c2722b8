/*
 * Shows a gold and GP reward popup as a chain of tweens. Open resets the popup and plays the
 * background tween, whose finish fades in the reward objects. The gold fade's finish allows
 * skipping after 0.5 seconds and closes after 2 seconds. Close plays the object's own tween, which
 * deactivates it when finished, and calls the close callback. Stop cancels everything at once
 * without calling the callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GetGoldGpDisplayBehaviour : MonoBehaviour
{
	public UITweener m_BgTw;
	public GameObject	m_InfoParentObj;
	public GameObject	m_GoldObj;
	public UILabel		m_GoldLabel;
	public GameObject	m_GpObj;
	public UILabel		m_GpLabel;

	public bool			IsCanSkip				{ get; private set; }

	private bool								m_IsInit;
	private System.Action						m_OnCloseFunc;
	private List<GameObject>					m_MainObjList = new List<GameObject>();

	/// <summary>
	/// Tween callbacks are wired only once; later calls to Open reuse them.
	/// </summary>
	private void				Init()
	{
		if (m_IsInit == false)
		{
			m_BgTw.onFinished								= ( tween )=>	{ this.StartMainObjFadeIn(); };
			m_GoldObj.GetComponent<TweenAlphaGroup>().onFinished			= ( tween )=> { base.Invoke("CanSkip",0.5f); base.Invoke("Close", 2.0f); };
			this.gameObject.GetComponent<UITweener>().onFinished			= (tween) =>	{ this.gameObject.SetActive(false); };

			m_IsInit										= true;
		}
	}


	public void					Open(int gold, int gp, System.Action onCloseFunc = null)
	{
		this.Init();

		this.IsCanSkip										= false;
	
		m_OnCloseFunc										= onCloseFunc;

		this.gameObject.SetActive(true);
		this.gameObject.GetComponent<UITweener>().Reset();

		m_MainObjList.Clear();

		// Amounts of zero or less leave the label empty.
		m_GoldLabel.text			= gold > 0 ? string.Format("+{0}", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward4"), gold)) : string.Empty;
		m_GpLabel.text				= gp > 0 ? string.Format("+{0}", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward6"), gp)) : string.Empty;
		m_GoldObj.SetActive(false);
		m_GpObj.SetActive(false);

		Vector3								infoParentObjPos	= Vector3.zero;

		// With no GP, the parent shifts by the negative of gold's local x, so gold lands at the
		// parent's original origin; for example, gold at 80 moves the parent to -80.
		if (gp > 0)
		{
			m_MainObjList.Add(m_GpObj);
		}
		else
		{
			infoParentObjPos.x								= -m_GoldObj.transform.localPosition.x;	
		}
		// Gold is always added because its fade's finish drives the skip and close timing.
		m_MainObjList.Add(m_GoldObj);

		m_InfoParentObj.transform.localPosition				= infoParentObjPos;

		m_BgTw.Play(true);
		m_BgTw.Reset();
	}

	private void				StartMainObjFadeIn()
	{
		foreach(var mainObj in m_MainObjList)
		{
			mainObj.SetActive(true);

			var twList										= mainObj.GetComponentsInChildren<UITweener>();
			foreach(var tw in twList)
			{
				tw.Play(true);
				tw.Reset();
			}
		}

		CSoundManager.Instance.PlaySound("snd_sell");
	}
	
	/// <summary>
	/// Cancels any pending CanSkip and Close invokes and drops the callback so it never fires; an
	/// inactive popup returns at once.
	/// </summary>
	public void					Stop()
	{
		if (this.gameObject.activeSelf == false)
			return ;

		base.CancelInvoke();
		m_OnCloseFunc										= null;
		this.IsCanSkip										= false;
		m_BgTw.enabled										= false;

		foreach(var mainObj in m_MainObjList)
		{
			if (mainObj.activeSelf == false)
				continue ;

			var twList										= mainObj.GetComponentsInChildren<UITweener>();
			foreach(var tw in twList)
			{
				tw.enabled										= false;
			}

			mainObj.SetActive(false);
		}
		this.gameObject.GetComponent<UITweener>().enabled	= false;
		this.gameObject.SetActive(false);
	}
	
	private void					Close()
	{
		base.CancelInvoke();

		this.IsCanSkip										= false;
		UITweener							tw 				= this.gameObject.GetComponent<UITweener>();
		tw.Play(true);
		tw.Reset();

		if (m_OnCloseFunc != null)
			m_OnCloseFunc();
	}

	private void					CanSkip()
	{
		this.IsCanSkip										= true;
	}

	/// <summary>
	/// Clicks close the popup only after the 0.5-second delay that follows the gold fade.
	/// </summary>
	public void					OnClick()
	{
		if (this.IsCanSkip == false)
			return ;

		this.Close();
	}
}
