/*
 * Plays the kickoff coin-toss animation: a flipping coin, the winner's coin, a flash, then the
 * kickoff text. Each stage starts from the previous animation's OnFinished callback or from a
 * timed coroutine, and the black backdrop slides up for a user win or down for a rival win. After
 * the text appears the pause action runs; the caller must then call PlayPauseKickOff, which
 * reverses the text tweens and, when they finish, runs the end action and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class BattleKickoff : MonoBehaviour
{
	private const float c_fWinBlackBGPosY = 320.0f;
	private const string c_strWinCoinUser = "winCoinEFBlue05";
	private const string c_strWinCoinRival = "winCoinEFOrg05";

	public UISpriteAnimationInstant SprAnimWinFlippingCoin;
	public UISpriteAnimationInstant SprAnimWinCoinUser;
	public UISpriteAnimationInstant SprAnimWinCoinRival;
	public UISpriteAnimationInstant SprAnimCoinWinEff;
	public UISpriteAnimationInstant SprAnimEffectRing;

	public UISprite SprBlackBG;
	public UISprite SprWinCoin;

	public Transform ParentKickoffText;
	public Transform ParentTextEffect;

	private bool m_bUserKickoffWin;
	private System.Action m_EndKickoffAction;
	private System.Action m_PauseKickoffAction;

	void Initialize()
	{
		SprAnimWinFlippingCoin.gameObject.SetActive(false);
		SprAnimWinCoinUser.gameObject.SetActive(false);
		SprAnimWinCoinRival.gameObject.SetActive(false);
		SprAnimCoinWinEff.gameObject.SetActive(false);
		SprAnimEffectRing.gameObject.SetActive(false);
		SprBlackBG.gameObject.SetActive(false);
		SprWinCoin.gameObject.SetActive(false);
		ParentKickoffText.gameObject.SetActive(false);
		ParentTextEffect.gameObject.SetActive(false);

		// The backdrop's position switch stays disabled until the coin flip ends, and its position
		// is reset to the centre.
		SprBlackBG.GetComponent<CSwitchPosition>().enabled = false;
		SprBlackBG.transform.localPosition = Vector3.zero;
	}

	public void PlayBattleKickoff(bool UserKickoffWin, System.Action EndKickoffAction, System.Action PauseKickoffAction)
	{
		Initialize();

		m_bUserKickoffWin = UserKickoffWin;
		m_EndKickoffAction = EndKickoffAction;
		m_PauseKickoffAction = PauseKickoffAction;

		SprBlackBG.gameObject.SetActive(true);

		SprAnimWinFlippingCoin.Reset();
		SprAnimWinFlippingCoin.GetComponent<UISpriteAnimationInstant>().OnFinished = EndAnimWinFlippingCoin;

		SprWinCoin.spriteName = m_bUserKickoffWin ? c_strWinCoinUser : c_strWinCoinRival;

		// A user win moves the backdrop to +320 on y, and a rival win moves it to -320.
		float fPosY = m_bUserKickoffWin ? c_fWinBlackBGPosY : -c_fWinBlackBGPosY;
		SprBlackBG.GetComponent<CSwitchPosition>().SetPosition(Vector3.zero, Vector3.up * fPosY);

		CSoundManager.Instance.PlaySound("snd_match_kickoff_1_part1", true);
	}

	void EndAnimWinFlippingCoin()
	{
		SprAnimWinCoinUser.Reset();
		SprAnimWinCoinRival.Reset();
		SprAnimWinCoinUser.gameObject.SetActive(m_bUserKickoffWin);
		SprAnimWinCoinRival.gameObject.SetActive(!m_bUserKickoffWin);
		// Both coins get the callback, but only the winner's coin is activated.
		SprAnimWinCoinUser.OnFinished = EndAnimWinCoin;
		SprAnimWinCoinRival.OnFinished = EndAnimWinCoin;

		SprAnimEffectRing.Reset();

		SprBlackBG.GetComponent<CSwitchPosition>().enabled = true;

		CSoundManager.Instance.PlaySound("snd_match_kickoff_1_part2", true);
	}

	void EndAnimWinCoin()
	{
		SprWinCoin.gameObject.SetActive(true);
		StartCoroutine(EnableCoinWinEff());
	}

	IEnumerator EnableCoinWinEff()
	{
		yield return new WaitForSeconds(0.5f);

		SprAnimCoinWinEff.Reset();
		SprAnimCoinWinEff.OnFinished = EndCoinWinEff;
	}

	void EndCoinWinEff()
	{
		StartCoroutine(EnableKickoffText());
	}

	IEnumerator EnableKickoffText()
	{
		yield return new WaitForSeconds(0.5f);

		ParentKickoffText.gameObject.SetActive(true);
		ParentTextEffect.gameObject.SetActive(true);

		TweenScale TwScaleText = ParentKickoffText.GetComponent<TweenScale>();
		TwScaleText.Reset();
		TwScaleText.Play(true);
		// Clears an EndBattleKickoff callback left from an earlier run so the forward tween's
		// finish does not end the kickoff; PlayPauseKickOff sets it again for the reverse play.
		TwScaleText.onFinished = null;

		TweenAlphaGroup TwAlphaGroupText = ParentKickoffText.GetComponent<TweenAlphaGroup>();
		TwAlphaGroupText.Reset();
		TwAlphaGroupText.Play(true);

		CSoundManager.Instance.PlaySound("snd_match_kickoff_2", true);

		// The text stays up 1.3 seconds before the pause action runs and the win coin hides.
		yield return new WaitForSeconds(1.3f);

		if (m_PauseKickoffAction != null)
			m_PauseKickoffAction();

		SprWinCoin.gameObject.SetActive(false);
	}

	public void PlayPauseKickOff()
	{
		TweenScale TwScaleText = ParentKickoffText.GetComponent<TweenScale>();
		TwScaleText.Play(false);
		TwScaleText.onFinished = EndBattleKickoff;

		TweenAlphaGroup TwAlphaGroupText = ParentKickoffText.GetComponent<TweenAlphaGroup>();
		TwAlphaGroupText.Play(false);
	}

	void EndBattleKickoff(UITweener tween)
	{
		// A null end action is skipped, and the object is deactivated either way.
		if (m_EndKickoffAction != null)
			m_EndKickoffAction();

		gameObject.SetActive(false);
	}
}
