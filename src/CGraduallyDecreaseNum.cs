using UnityEngine;
using System;

/// <summary>
/// Like CDecreaseNum but holds the start value during a delay that counts inside the total time.
/// </summary>
public class CGraduallyDecreaseNum : MonoBehaviour
{
	private UILabel m_Label;
	
	float m_fTotalTime;			// 총 시간
	float m_fLocalTime;			// 로컬 시간
	float m_fDelayTime;			// 딜레이 시간
	int m_nStartNum;			// 시작 값
	int m_nGoalNum;				// 목표 값
	Action m_EndAction;			// 최종 종료 함수 값
	
	string m_AddString;			// 앞에 붙여지는 문구.
	
	void Awake()
	{
		m_Label = transform.GetComponent<UILabel>();
	}
	
	// 이펙트 작동 시작.
	public void SetDecreaseNumber(int StartNum, int GoalNum, float fTTime, float fDTime = 0f, Action EndAction = null, string AddString = null)
	{
		m_nStartNum = StartNum;
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTTime;
		m_fDelayTime = fDTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
	}
	
	void FixedUpdate()
	{
		int number = 0;
		m_fLocalTime += Time.fixedDeltaTime;	//Local 시간 계산.
		
		if (m_fDelayTime < m_fLocalTime )
		{
			float fdiff = m_nGoalNum - m_nStartNum;		// 목표값 - 시작값 = 차이값
			float fTotalTime = m_fTotalTime - m_fDelayTime;	// 총 값 - 딜레이 시간 = 로컬 시간.
			float fLocalTime = m_fLocalTime - m_fDelayTime;	// 딜레이 차감시키고 보내줌.
			// E.g. 100 to 40, total 3s, delay 1s: at 2s, (-60 / 2) * 1 + 100 = 70.
			number = ((int)((fdiff / fTotalTime) * fLocalTime)) + m_nStartNum;
			
			// Clamps only below the goal, so the goal must not exceed the start.
			if(number <= m_nGoalNum)
				number = m_nGoalNum;
			
			if(String.IsNullOrEmpty(m_AddString))
			{
				m_Label.text = number.ToString();
			}
			else
			{
				m_Label.text = m_AddString + number.ToString();
			}
		}
		else
		{
			// The prefix is not added while waiting.
			m_Label.text = m_nStartNum.ToString();
		}
		
		if(m_fLocalTime > m_fTotalTime)
		{
			if(null != m_EndAction)
			{
				m_EndAction();
			}
			
			Destroy(this);
		}
	}
}
