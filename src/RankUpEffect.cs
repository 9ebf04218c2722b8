/*
 * Plays a rank-up animation built from chained tweens. StartEffect scales and fades in the
 * background, and when that finishes it schedules the lights, the blue ring and two sliding texts.
 * The rank text's entry then schedules the number pop. When the rank text's slide ends, everything
 * tweens out, and the background's exit calls OnEndClose, which resets the objects, hides this
 * object and runs the caller's callback. Callbacks are wired once in Init, and Reset runs at both
 * start and end so a replay begins hidden.
 */
using UnityEngine;
using System;

public class RankUpEffect : MonoBehaviour {
	public GameObject m_BgObj;
	public GameObject m_LightsObj;
	public GameObject m_RankTxtObj;
	public GameObject m_UpTxtObj;
	public TweenScale m_TwScaleBlueLight;

	public GameObject m_RankLabelObj;
	public UILabel m_RankLabel;

	private bool IsInit {get;set;}
	
	private TweenScale m_TwScaleBgIn;
	private TweenScale m_TwScaleBgOut;
	private TweenAlpha m_TwAlphaBg;

	private Tween360Rotation m_TwRotLights;

	private TweenPosition m_TwPosRankTxtIn;
	private TweenPosition m_TwPosRankTxtSlide;
	private TweenPosition m_TwPosRankTxtOut;

	private TweenPosition m_TwPosUpTxtIn;
	private TweenPosition m_TwPosUpTxtSlide;
	private TweenPosition m_TwPosUpTxtOut;

	private TweenScale m_TwScaleRankLabelIn;
	private TweenScale m_TwScaleRankLabelOut;
	private TweenAlpha m_TwAlphaRankLabel;
	private TweenColor m_TwColorRankLabel;

	private System.Action OnEndFunc { get; set; }

	public void Init() {
		if (!IsInit) {
			// Tweens of one type on one object are taken by their index in GetComponents. The
			// component order on each object (in, then slide, then out) must therefore stay as set
			// up.
			TweenScale[] tws = m_BgObj.GetComponents<TweenScale>();
			m_TwScaleBgIn = tws[0];
			m_TwScaleBgOut = tws[1];
			m_TwAlphaBg = m_BgObj.GetComponent<TweenAlpha>();

			m_TwRotLights = m_LightsObj.GetComponent<Tween360Rotation>();
			
			TweenPosition[] twpRankTxts = m_RankTxtObj.GetComponents<TweenPosition>();
			m_TwPosRankTxtIn = twpRankTxts[0];
			m_TwPosRankTxtSlide = twpRankTxts[1];
			m_TwPosRankTxtOut = twpRankTxts[2];
			
			TweenPosition[] twpUpTxts = m_UpTxtObj.GetComponents<TweenPosition>();
			m_TwPosUpTxtIn = twpUpTxts[0];
			m_TwPosUpTxtSlide = twpUpTxts[1];
			m_TwPosUpTxtOut = twpUpTxts[2];

			TweenScale[] rls = m_RankLabelObj.GetComponents<TweenScale>();
			m_TwScaleRankLabelIn = rls[0];
			m_TwScaleRankLabelOut = rls[1];

			m_TwAlphaRankLabel = m_RankLabelObj.GetComponent<TweenAlpha>();
			m_TwColorRankLabel = m_RankLabelObj.GetComponent<TweenColor>();
			

			m_TwScaleBgIn.onFinished = (tw) => {
				// Invoke finds the method by its name string, so renaming StartNextEffect or
				// StartRankLabelEffect breaks the chain without a compile error.
				Invoke("StartNextEffect", 0.1f);
			};
			
			m_TwPosRankTxtIn.onFinished = (tw) => {
				m_TwPosRankTxtSlide.Play(true);
				m_TwPosRankTxtSlide.Reset();
				
				Invoke("StartRankLabelEffect", 0.2f);
			};
			
			// The rank text's slide is what ends the whole effect: when it finishes, StartClose
			// begins every exit tween.
			m_TwPosRankTxtSlide.onFinished = (tw) => {
				m_TwPosRankTxtOut.Play(true);
				m_TwPosRankTxtOut.Reset();
				
				StartClose();
			};
			
			m_TwPosRankTxtOut.onFinished = (tw) => {
				tw.gameObject.SetActive(false);
			};
			
			m_TwPosUpTxtIn.onFinished = (tw) => {
				m_TwPosUpTxtSlide.Play(true);
				m_TwPosUpTxtSlide.Reset();
			};
			
			m_TwPosUpTxtSlide.onFinished = (tw) => {
				m_TwPosUpTxtOut.Play(true);
				m_TwPosUpTxtOut.Reset();
			};
			
			m_TwPosUpTxtOut.onFinished = (tw) => {
				tw.gameObject.SetActive(false);
			};

			// The background's exit tween is the single point where the effect finishes and the
			// callback runs.
			m_TwScaleBgOut.onFinished = OnEndClose;

			IsInit = true;
		}
	}

	private void Reset() {
		// Cancels pending Invoke calls so that a restart or an end does not fire a stale step.
		CancelInvoke();

		m_BgObj.SetActive(false);
		m_LightsObj.SetActive(false);
		m_RankTxtObj.SetActive(false);
		m_UpTxtObj.SetActive(false);
		m_TwScaleBlueLight.gameObject.SetActive(false);
		
		m_RankLabelObj.SetActive(false);
		m_RankLabel.text = string.Empty;

		// Re-wired on every reset because StartClose clears it. During the intro the label's
		// fade-in chains into the colour tween, but the reversed fade during close must not
		// trigger it.
		m_TwAlphaRankLabel.onFinished = (tw) => {
			m_TwColorRankLabel.Play(true);
			m_TwColorRankLabel.Reset();
		};
	}

	public void StartEffect(int rank, Action onEndFunc) {
		Init();

		this.gameObject.SetActive(true);
		Reset();

		OnEndFunc = onEndFunc;

		m_BgObj.SetActive(true);
		
		m_TwScaleBgIn.Play(true);
		m_TwScaleBgIn.Reset();

		m_TwAlphaBg.Play(true);
		m_TwAlphaBg.Reset();

		m_RankLabel.text = rank.ToString();

		CSoundManager.Instance.PlaySound("snd_upgrade_rankup", true);
	}

	void StartNextEffect() {
		// 이펙트 빛빛 360회전
		m_LightsObj.SetActive(true);
		m_TwRotLights.Play(true);
		m_TwRotLights.Reset();
		
		// 푸른 원
		m_TwScaleBlueLight.gameObject.SetActive(true);
		m_TwScaleBlueLight.Play(true);
		m_TwScaleBlueLight.Reset();
		
		// 텍스트
		m_RankTxtObj.SetActive(true);
		m_TwPosRankTxtIn.Play(true);
		m_TwPosRankTxtIn.Reset();
		
		m_UpTxtObj.SetActive(true);
		m_TwPosUpTxtIn.Play(true);
		m_TwPosUpTxtIn.Reset();
	}

	void StartRankLabelEffect() {
		// 숫자 뻥
		m_RankLabelObj.SetActive(true);
		m_TwScaleRankLabelIn.Play(true);
		m_TwScaleRankLabelIn.Reset();

		m_TwAlphaRankLabel.Play(true);
		m_TwAlphaRankLabel.Reset();
	}

	void StartClose() {
		m_TwRotLights.enabled = false;
		m_LightsObj.SetActive(false);
		m_TwScaleBgOut.Play(true);
		m_TwScaleBgOut.Reset();
		m_TwAlphaBg.Play(false);
		m_TwAlphaBg.Reset();

		m_TwAlphaRankLabel.onFinished = null;
		m_TwScaleRankLabelOut.Play(true);
		m_TwScaleRankLabelOut.Reset();
		m_TwAlphaRankLabel.Play(false);
		m_TwAlphaRankLabel.Reset();
	}

	void OnEndClose(UITweener tw) {
		Reset();
		this.gameObject.SetActive(false);
		
		// 종료 콜백 있으면
		if (OnEndFunc != null)
			OnEndFunc();
	}
}
