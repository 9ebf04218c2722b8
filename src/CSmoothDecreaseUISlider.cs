/*
 * Moves a UISlider value linearly from a start value to a goal value after an optional delay, then
 * destroys itself. Awake must find the slider before SetParam writes the start value. SetEndAction
 * registers one callback for an empty gauge and one for the end of the transition.
 */
using UnityEngine;
using System;

public class CSmoothDecreaseUISlider : MonoBehaviour
{
	UISlider ProgressBar;
	public float DelayTime;		// 실행시 딜레이
	public float TotalTime;		// 트랜지션이 일어나는 전체 시간 
	public float StartValue;
	public float GoalValue;

	Action EmptyGageAction;
	Action EndDecreaseAction;

	float LocalTime;
	float DecTime;
	float DecValue;

	void Awake()
	{
		ProgressBar = this.transform.GetComponent<UISlider>();
	}

	public void SetParam(float fStartValue, float fGoalValue, float fTotalTime, float fDelayTime = 0f )
	{
		StartValue = fStartValue;
		GoalValue = fGoalValue;
		DecValue = fGoalValue - fStartValue;
		TotalTime = fTotalTime;
		DelayTime = fDelayTime;
		// If TotalTime equals DelayTime this is zero, but the end branch is then always taken
		// first, so the division never sees it.
		DecTime = TotalTime - DelayTime;
		ProgressBar.sliderValue = fStartValue;
	}

	public void SetEndAction(Action FullAction, Action EndAction = null)
	{
		EmptyGageAction = FullAction;
		EndDecreaseAction = EndAction;
	}

	void FixedUpdate()
	{
		LocalTime += Time.fixedDeltaTime;

		if(LocalTime >= TotalTime)
		{
			if(EndDecreaseAction != null)
				EndDecreaseAction();

			ProgressBar.sliderValue = GoalValue;
			if(ProgressBar.sliderValue <= 0.0f)
			{
				if(EmptyGageAction != null)
					EmptyGageAction();
			}
		    Destroy(this);
			return;
		}
		else if(LocalTime >= DelayTime)
		{
			// Example: start 1, goal 0.4, total 2 and delay 0.5 give a rate of -0.6 / 1.5 = -0.4
			// per second, so at LocalTime 1.25 the value is 0.7.
			ProgressBar.sliderValue = StartValue + ((DecValue) / (DecTime)) * (LocalTime - DelayTime);
		}	


		// Before the end, reaching zero only stops the component when an empty-gauge callback is
		// registered.
		if(ProgressBar.sliderValue <= 0.0f)
		{
			if(EmptyGageAction != null)
			{
				EmptyGageAction();
				Destroy(this);
			}
		}
	}
}
