/*
 * Plays a two-stage alpha flash and then runs a callback. Each tween's onFinished handler rewires
 * a tween and hands off to the next step. The order is: first tween forward, first tween back,
 * second tween forward, then second tween back over five times its duration with easing. The last
 * handler restores both tweens from values cached in Awake and calls the callback, if there is
 * one.
 */
using UnityEngine;

public class CBattleWinFlashEffect : MonoBehaviour 
{
	public TweenAlpha TwAlphaFirst;
	public TweenAlpha TwAlphaSecond;

	/// <summary>
	/// These hold the ends cached from the Inspector. The handlers swap from and to, so these
	/// values let the tweens be put back for the next Play.
	/// </summary>
	private float FirstFrom;
	private float FirstTo;

	private float SecondFrom;
	private float SecondTo;
	private float SecondDuration;

	private System.Action EndPlayAction;

	void Awake() 
	{
		FirstFrom = TwAlphaFirst.from;
		FirstTo = TwAlphaFirst.to;
		SecondFrom = TwAlphaSecond.from;
		SecondTo = TwAlphaSecond.to;
		SecondDuration = TwAlphaSecond.duration;
	}

	public void Play(System.Action EndPlay)
	{
		TwAlphaFirst.enabled = true; 
		TwAlphaFirst.onFinished = EndFromToFirstAlpha;
		TwAlphaSecond.enabled = false; 
		EndPlayAction = EndPlay;
	}
	
	private void EndFromToFirstAlpha(UITweener Tween)
	{
		// Rewinding the tween while it is still enabled makes it replay with its ends swapped.
		TwAlphaFirst.Reset();
		TwAlphaFirst.from = FirstTo;
		TwAlphaFirst.to	= FirstFrom;
		TwAlphaFirst.onFinished = EndFirstAlpha;
	}

	private void EndFirstAlpha(UITweener Tween)
	{
		TwAlphaFirst.Reset();
		TwAlphaFirst.from 	= FirstFrom;
		TwAlphaFirst.to		= FirstTo;
		TwAlphaFirst.enabled = false; 

		TwAlphaSecond.Reset();
		TwAlphaSecond.enabled = true; 
		TwAlphaSecond.from 	= SecondFrom;
		TwAlphaSecond.to		= SecondTo;
		TwAlphaSecond.duration = SecondDuration;
		TwAlphaSecond.onFinished = EndFromToSecondAlpha;
	}

	private void EndFromToSecondAlpha(UITweener Tween)
	{
		TwAlphaSecond.Reset();
		TwAlphaSecond.from  = SecondTo;
		TwAlphaSecond.to	= SecondFrom;
		TwAlphaSecond.duration = SecondDuration * 5.0f;
		TwAlphaSecond.method = UITweener.Method.EaseInOut;
		TwAlphaSecond.onFinished = EndSecondAlpha;
	}

	private void EndSecondAlpha(UITweener Tween)
	{
		TwAlphaSecond.Reset();
		TwAlphaSecond.from 	= SecondFrom;
		TwAlphaSecond.to	= SecondTo;
		TwAlphaSecond.duration = SecondDuration;
		TwAlphaSecond.method = UITweener.Method.Linear;
		TwAlphaSecond.enabled = false; 

		TwAlphaFirst.enabled = false; 
		TwAlphaSecond.enabled = false; 

		if( EndPlayAction != null )
			EndPlayAction();
	}


}
