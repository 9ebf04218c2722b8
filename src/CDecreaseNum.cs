/*
 * Counts a UILabel's number down from a start value to a goal over a set time. SetDecreaseNumber
 * supplies the values, and FixedUpdate then redraws the label each physics step. When the time
 * runs out it invokes the end callback and removes the component.
 */
using UnityEngine;
using System;

public class CDecreaseNum : MonoBehaviour
{
	private UILabel m_Label;
	
	float m_fTotalTime;
	float m_fLocalTime;
	int m_nCurrentNum;
	int m_nGoalNum;
	Action m_EndAction;
	
	string m_AddString;
	
	void Awake()
	{
		m_Label = transform.GetComponent<UILabel>();
	}

	public void SetDecreaseNumber(int CurrentNum, int GoalNum, float fTime, Action EndAction, string AddString = null)
	{
		m_nCurrentNum = CurrentNum;
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
	}
	
	void FixedUpdate()
	{
		int number = 0;
		m_fLocalTime += Time.fixedDeltaTime;
		
		int diff = m_nGoalNum - m_nCurrentNum;
		
		// Linear step truncated toward zero: 100 to 40 over 2s gives diff -60, or -30 per second,
		// so at 0.5s the label shows 100 + (-15) = 85.
		number = m_nCurrentNum + (int)((diff / m_fTotalTime) * m_fLocalTime);

		// Clamps the count at the goal once elapsed time overshoots, so the label does not drop
		// below it.
		if(number <= m_nGoalNum)
		{
			number = m_nGoalNum;
		}
		
		if(String.IsNullOrEmpty(m_AddString))
		{
			m_Label.text = number.ToString();
		}
		else
		{
			m_Label.text = m_AddString + number.ToString();
		}
		
		if(m_fLocalTime >= m_fTotalTime)
		{
			if(null != m_EndAction)
			{
				m_EndAction();
			}
			
			// Removes only this component, so the label keeps its final text.
			Destroy(this);
		}
	}
}
