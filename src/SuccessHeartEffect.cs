/*
 * Plays a heart pop: after m_Delay it scales between m_ScaleMin and m_ScaleMax m_ScaleCount times,
 * then fades out and calls the end callback. The scale-up and scale-down steps chain through the
 * TweenScale onFinished slot. The number-point callback fires at once on start, and each callback
 * fires at most once per start.
 */
using UnityEngine;
using System.Collections;

public class SuccessHeartEffect : MonoBehaviour {

	public UISprite m_HeartImg;
	public int m_ScaleCount = 1;
	public float m_ScaleMax = 1f;
	public float m_ScaleMin;
	public float m_Delay;
	public bool m_WhiteHeart = false;

	int m_CurScaleCount = 0;
	private System.Action m_OnEndFunc;
	private System.Action m_OnNumPoint;

	private const string NORMAL_HEART = "hartPink01";
	private const string WHITE_HEART = "hartWhite01";

	public void StartSuccessHeart(System.Action onNumPoint = null, System.Action onEnd = null)
	{
		m_OnEndFunc = onEnd;
		m_OnNumPoint = onNumPoint;
		if (m_OnNumPoint != null)
		{
			m_OnNumPoint();
			m_OnNumPoint = null;
		}
		StartCoroutine(StartScale());
	}

	IEnumerator StartScale()
	{
		ResetEffect();

        yield return new WaitForSeconds(m_Delay);

		StartScaleUp(null);
		
	}

	void StartScaleUp(UITweener tw)
	{
		TweenScale scale = this.gameObject.GetComponent<TweenScale>();
		scale.onFinished = this.StartScaleDown;
		scale.from.x = m_ScaleMin;
		scale.from.y = m_ScaleMin;
		scale.to.x = m_ScaleMax;
		scale.to.y = m_ScaleMax;
		scale.Play(true);

		if (m_WhiteHeart)
		{
			StartCoroutine(SetWhiteHeart());
		}
	}

	/// <summary>
	/// Each finished scale-up counts once. With m_ScaleCount 2 the heart goes up, down and up; on
	/// the second count it fades while shrinking and finishes through OnEnd.
	/// </summary>
	void StartScaleDown(UITweener tw)
	{
		m_CurScaleCount++;
		TweenScale scale = this.gameObject.GetComponent<TweenScale>();
		if (m_CurScaleCount >= m_ScaleCount)
		{
			scale.onFinished = this.OnEnd;
			TweenAlpha alpha = this.gameObject.GetComponent<TweenAlpha>();
			alpha.Reset();
			alpha.Play(true);
		}
		else
		{
			scale.onFinished = this.StartScaleUp;
		}

		scale.Play(false);
	}

	/// <summary>
	/// Shows the white sprite for 0.1 s, starting 0.15 s into the scale-up.
	/// </summary>
	IEnumerator SetWhiteHeart()
	{
		m_HeartImg.spriteName = NORMAL_HEART;
		yield return new WaitForSeconds(0.15f);
		m_HeartImg.spriteName = WHITE_HEART;
		yield return new WaitForSeconds(0.1f);
		m_HeartImg.spriteName = NORMAL_HEART;
	}

	void OnEnd(UITweener tw)
	{
		if (m_OnEndFunc != null)
		{
			m_OnEndFunc();
			m_OnEndFunc = null;
		}
	}

	public void ResetEffect()
	{
		// Zeroing the count is needed so a restart plays the full m_ScaleCount pulses.
		m_CurScaleCount = 0;
		this.gameObject.GetComponent<TweenScale>().Reset();
		this.gameObject.GetComponent<TweenAlpha>().Reset();
	}

	void OnClickEnd()
	{
		ResetEffect();
		StartSuccessHeart();
	}
}
