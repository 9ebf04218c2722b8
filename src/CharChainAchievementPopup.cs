/*
 * Plays a one-shot chain-mission achievement banner over the chain popup and destroys itself when
 * done. Open fades the popup in and slides a flag in. When the flag arrives, the top icon effect
 * and a sound start; 1.5 seconds later the flag slides back and screen taps are accepted, and 2
 * seconds after that the popup fades out unless a tap has already started the fade. Close fades
 * out every alpha tween, and OnEnd, hooked to the first one, destroys the object and runs the
 * caller's callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharChainAchievementPopup : MonoBehaviour
{
	public CharChainPopupBehaviour m_CharChainPopup;
	public TweenAlpha[] m_TwAlphasCharChainPopup;
	public TweenPosition m_TwPosFlag;
	public UISprite m_TopEffectIcon;
	public UILabel m_TopLabel;
	public UILabel m_MainEffectLabel;

	
	private System.Action m_OnEndFunc;
	private bool m_IsEnableClickedScreen;
	private bool m_IsClickedScreen;

	
	public void Open(int mainCharBaseID, CnMissionInfo missionInfo, System.Action onEndFunc)
	{
		m_IsEnableClickedScreen = false;
		m_IsClickedScreen = false;
		m_OnEndFunc = onEndFunc;

		m_CharChainPopup.OpenByAchievement(mainCharBaseID, missionInfo);

		foreach (TweenAlpha tweenAlpha in m_TwAlphasCharChainPopup)
		{
			tweenAlpha.delay = 0.0f;
			tweenAlpha.onFinished = null;
			tweenAlpha.Play(true);
			// Play sets the direction and Reset rewinds, so each tween restarts from its beginning
			// even when reused.
			tweenAlpha.Reset();
		}

		m_TopEffectIcon.spriteName = ResourceManager.Instance.GetChainEffIconSprName(missionInfo.Effect, true, false);
		m_TopLabel.text = DBManager.Instance.GetText("ui_chain_mission_c");
		m_TopLabel.color = CharChainPopupBehaviour.CnEffectColors[missionInfo.Effect];
		m_TopLabel.effectColor = CharChainPopupBehaviour.CnEffectOutlineColors[missionInfo.Effect];

		string mainEffectText = DBManager.Instance.GetText(string.Format("Effect_{0}_De", missionInfo.Effect.ToString()));
		// Newlines in the effect description become spaces, so the text is shown on one line in
		// the label.
		mainEffectText = mainEffectText.Replace('\n', ' ');

		m_MainEffectLabel.text = mainEffectText;

		m_TwPosFlag.onFinished = OnTwPosFlagFinished;
		m_TwPosFlag.Play(true);
		m_TwPosFlag.Reset();
	}

	private void OnTwPosFlagFinished(UITweener tween)
	{
		m_CharChainPopup.StartTopEffectIconPerform();
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlaySoundAssetLoad(CSoundManager.Instance.GetDefaultSource(), "snd_achievement", typeof(AudioClip), true);

		if (m_IsClickedScreen)
		{
			StartClose(Close);
		}
		else
		{
			StartCoroutine(PerformRoutine());
		}
	}

	private IEnumerator PerformRoutine()
	{
		yield return new WaitForSeconds(1.5f);

		m_IsEnableClickedScreen = true;

		StartClose(null);

		yield return new WaitForSeconds(2.0f);

		if (!m_IsClickedScreen)
		{
			m_IsClickedScreen = true;
			Close();
		}
	}

	private void OnClickScreen()
	{
		if (!m_IsEnableClickedScreen || m_IsClickedScreen)
		{
			return;
		}

		// Set before any branch, so the coroutine's timed close and any later taps are skipped.
		m_IsClickedScreen = true;

		if (m_TwPosFlag.enabled)
		{
			if (m_TwPosFlag.direction == AnimationOrTween.Direction.Forward)
			{
				return;
			}

			// While the flag is still sliding back, closing waits until that slide finishes.
			m_TwPosFlag.onFinished = Close;
		}
		else
		{
			if (m_TwPosFlag.direction == AnimationOrTween.Direction.Reverse)
			{
				Close();
				return;
			}

			StartClose(Close);
		}
	}

	private void StartClose(UITweener.OnFinished onFinished)
	{
		m_TwPosFlag.onFinished = onFinished;
		m_TwPosFlag.Play(false);
		m_TwPosFlag.Reset();
	}

	private void Close(UITweener tween = null)
	{
		m_TwAlphasCharChainPopup[0].onFinished = OnEnd;

		foreach (TweenAlpha tweenAlpha in m_TwAlphasCharChainPopup)
		{
			tweenAlpha.Play(false);
			tweenAlpha.Reset();
		}
	}
	
	private void OnEnd(UITweener tween)
	{
		Destroy(gameObject);

		if (m_OnEndFunc != null)
		{
			m_OnEndFunc();
		}
	}

}
