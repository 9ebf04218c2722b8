/*
 * Counts a UILabel up from a start number to a goal over a total time, with optional text before
 * and after the number. The start is zero unless the second overload supplies one. FixedUpdate
 * interpolates each physics step; at the end it fires the callback and destroys the component.
 */
using UnityEngine;
using System;

public class CIncreaseNum : MonoBehaviour
{
	private UILabel m_Label;
	
	float m_fTotalTime;		//뛰고자 하는 총 시간.	
	float m_fLocalTime;		//LocalTime.	
	int m_nStartNum;		// 시작 숫자.
	int m_nGoalNum;			// 목표 숫자.	
	Action m_EndAction;		//Delegate
	
	string m_AddString;		//숫자 앞에 붙여주고 싶은 문구	
	string m_AddString2;		// 숫자 다음 문구, 예, 100we (+)
    
	void Awake()
	{
		m_Label = transform.GetComponent<UILabel>();
		// Default start used by the overload that takes only a goal.
		m_nStartNum = 0;
	}

	public void SetIncreaseNumber(int GoalNum, float fTime, Action EndAction, string AddString = null, string AddString2 = null)
	{
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
		m_AddString2 = AddString2;
	}
	
	public void SetIncreaseNumber(int StartNum, int GoalNum, float fTime, Action EndAction, string AddString = null, string AddString2 = null)
	{
		m_nStartNum = StartNum;
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
		m_AddString2 = AddString2;
	}

    /// <summary>
    /// Only acts when true: it enables the CScalePumping on this object, which must exist there.
    /// Passing false leaves the pumping as it is.
    /// </summary>
    public void SetScalePumping(bool bScalePumping)
    {
        if (bScalePumping == true)
        {
            CScalePumping scale = transform.GetComponent<CScalePumping>();
            scale.enabled = true;
        }
    }

	void FixedUpdate()
	{
		int number = 0;
		m_fLocalTime += Time.fixedDeltaTime;
		
		int diff = m_nGoalNum - m_nStartNum;
		
		// Truncates toward zero: 0 to 250 over 2s gives 125 per second, so at 0.5s the label shows
		// 62.
		number = m_nStartNum + (int)((diff / m_fTotalTime) * m_fLocalTime);
		if(number >= m_nGoalNum)
		{
			number = m_nGoalNum;
		}
		
		// If either string is set, both are concatenated; a null side adds nothing, since string
		// concatenation treats null as empty.
		if(String.IsNullOrEmpty(m_AddString) && String.IsNullOrEmpty(m_AddString2))
		{
			m_Label.text = number.ToString();
		}
		else
		{
			m_Label.text = m_AddString + number.ToString() + m_AddString2;
		}
		
		if(m_fLocalTime >= m_fTotalTime)
		{
			if(null != m_EndAction)
			{
				m_EndAction();
			}
			
			Destroy(this);
		}
	}
}
