/*
 * Runs a repeating cycle. After SwitchTime it shows the sprite and starts the scale and alpha
 * tweens. It then hides and resets them once the longer tween has had time to finish, and restarts
 * the clock at TotalTime. Enabling the object resets the cycle.
 */
using UnityEngine;

public class CSwitchScaleAlpha : MonoBehaviour {

	public UISprite SprImg;
	public TweenScale TwScale;
	public TweenAlpha TwAlpha;


	public float TotalTime;
	public float SwitchTime;

	public float LocalTime;

	float SwitchOffTime;
	bool bSwitchOn;
	
	void Awake()
	{
		// Computed once in Awake. Example: scale 0.3 s, alpha 0.5 s and SwitchTime 1 give a hide
		// time of 1.5 s.
		SwitchOffTime = Mathf.Max(TwScale.duration, TwAlpha.duration) + SwitchTime;

		if(SprImg == null)
			SprImg = transform.GetComponent<UISprite>();

		if(SprImg == null)
			Debug.LogError("CSwitchScaleAlpha Component need UISprite.");
	}

	public void Reset()
	{
		LocalTime = 0;
		TwScale.Reset();
		TwScale.enabled = false;
		TwAlpha.Reset();
		TwAlpha.enabled = false;
		bSwitchOn = false;
	}

	void OnEnable()
	{
		Reset();
	}

	void FixedUpdate()
	{
		LocalTime += Time.fixedDeltaTime;

		// The restart check comes first. The hide branch repeats every step between SwitchOffTime
		// and TotalTime, and it never runs if TotalTime is not beyond SwitchOffTime.
		if(LocalTime >= TotalTime && bSwitchOn == true)
		{
			bSwitchOn = false;
			LocalTime = 0.0f;
		}
		else if(LocalTime >= SwitchTime && bSwitchOn == false)
		{
			bSwitchOn = true;
			SprImg.enabled = true;
			TwScale.enabled = true;
			TwAlpha.enabled = true;
		}
		else if(LocalTime >= SwitchOffTime && bSwitchOn == true)
		{
			TwScale.Reset();
			TwScale.enabled = false;
			TwAlpha.Reset();
			TwAlpha.enabled = false;
			SprImg.enabled = false;
		}
	}
}
