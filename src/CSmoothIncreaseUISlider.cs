/*
 * Raises a UISlider value linearly from a start value to a goal value after an optional delay,
 * then destroys itself. SetParam needs the slider found in Awake. SetEndAction registers a
 * full-gauge callback and an optional end callback.
 */
using UnityEngine;
using System;

public class CSmoothIncreaseUISlider : MonoBehaviour
{
	UISlider ProgressBar;
	public float DelayTime;		// 실행시 딜레이
	public float TotalTime;		// 트랜지션이 일어나는 전체 시간 
	public float StartValue;
	public float GoalValue;

	Action FullGageAction;
	Action EndIncreaseAction;

	float LocalTime;
	float IncTime;
	float IncValue;

	void Awake()
	{
		ProgressBar = this.transform.GetComponent<UISlider>();
	}

	public void SetParam(float fStartValue, float fGoalValue, float fTotalTime, float fDelayTime = 0f )
	{
		StartValue = fStartValue;
		GoalValue = fGoalValue;
		IncValue = fGoalValue - fStartValue;
		TotalTime = fTotalTime;
		DelayTime = fDelayTime;
		// When this is zero, LocalTime reaching DelayTime also reaches TotalTime, so the end
		// branch runs instead of the division.
		IncTime = TotalTime - DelayTime;
		ProgressBar.sliderValue = fStartValue;
	}

	public void SetEndAction(Action FullAction, Action EndAction = null)
	{
		FullGageAction = FullAction;
		EndIncreaseAction = EndAction;
	}

	void FixedUpdate()
	{
		LocalTime += Time.fixedDeltaTime;
		if(LocalTime >= TotalTime)
		{
			if(EndIncreaseAction != null)
				EndIncreaseAction();

			ProgressBar.sliderValue = GoalValue;
			if(ProgressBar.sliderValue >= 1.0f)
			{
				if(FullGageAction != null)
					FullGageAction();
			}
			Destroy(this);
			return;
		}
		else if(LocalTime >= DelayTime)
		{
			// Example: start 0.2, goal 1, total 1 and no delay give 0.8 per second, so after 0.5
			// seconds the value is 0.6.
			ProgressBar.sliderValue = StartValue + ((IncValue) / (IncTime)) * (LocalTime - DelayTime);
		}	

		// Reaching 1 early only stops the component when a full-gauge callback exists.
		if(FullGageAction != null)
		{
			if(ProgressBar.sliderValue >= 1.0f)
			{
				FullGageAction();
				Destroy(this);
			}
		}
	}
}
