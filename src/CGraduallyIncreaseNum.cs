using UnityEngine;
using System;

/// <summary>
/// Counts a label up after a delay, with optional prefix and thousands separators.
/// </summary>
public class CGraduallyIncreaseNum : MonoBehaviour
{
	private UILabel m_Label;
	
	float m_fTotalTime;			// 최종 연출 시간.
	float m_fLocalTime;			// 로컬 시간
	float m_fDelayTime;			// 딜레이 시간
	long m_nStartNum;			// 시작 값
	long m_nGoalNum;			// 목표값
	Action m_EndAction;			// 함수 델리게이터 
	
	string m_AddString;			// 앞에 붙여지는 문구.
	bool m_bIsComma;			// 컴마 찍을껄인지 아닌지 체크함
	
	void Awake()
	{
		m_Label = transform.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// 숫자 증가 이펙트 시작.
	/// </summary>
	public void SetIncreaseNumber(int StartNum, int GoalNum, float fTTime, float fDTime = 0f, Action EndAction = null, string AddString = null)
	{
		m_nStartNum = StartNum;
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTTime;
		m_fDelayTime = fDTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
	}
	
	/// <summary>
	/// 64비트 증가 용으로 사용 
	/// </summary>
	public void SetIncreaseNumber64(long StartNum, long GoalNum, float fTTime, float fDTime = 0f, Action EndAction = null, string AddString = null)
	{
		m_nStartNum = StartNum;
		m_nGoalNum = GoalNum;
		m_fTotalTime = fTTime;
		m_fDelayTime = fDTime;
		m_EndAction = EndAction;
		m_AddString = AddString;
	}
	
	/// <summary>
	/// 쉼표 찍을껀지 체크용
	/// </summary>
	/// <param name="Comma">if set to <c>true</c> [comma].</param>
	public void SetComma(bool Comma)
	{
		m_bIsComma = Comma;
	}
	
	/// <summary>
	/// 숫자 증감 연산
	/// </summary>
	void FixedUpdate()
	{
		long number = 0;
		m_fLocalTime += Time.fixedDeltaTime;	//Local 시간 계산.
		
		if (m_fDelayTime < m_fLocalTime )
		{
			// Large long differences lose precision as float, so the last steps can jump; the
			// clamp still lands on the goal.
			float fdiff = m_nGoalNum - m_nStartNum;					// 목표값 - 시작값 = 차이값
			float fTotalTime = m_fTotalTime - m_fDelayTime;			// 총 값 - 딜레이 시간 = 로컬 시간.
			float fLocalTime = m_fLocalTime - m_fDelayTime;			// 딜레이 차감시키고 보내줌.
			
			// E.g. 0 to 1000, total 3s, delay 1s: at 2s, (1000 / 2) * 1 = 500.
			number = ((((long)((fdiff / fTotalTime) * fLocalTime)) + m_nStartNum));	// 증가할 숫자.
			
			if(number >= m_nGoalNum)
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
			// Shown without prefix while waiting.
			m_Label.text = m_nStartNum.ToString();
		}
		
		//쉼표 찍는 작업
		if(m_bIsComma)
		{
			bool bStarted = m_fDelayTime < m_fLocalTime;
			long lTemp = bStarted ? number : m_nStartNum;
			string sComma = UIUtil.ConvertToNumStrWithComma(lTemp);
			m_Label.text = (bStarted && !String.IsNullOrEmpty(m_AddString)) ? m_AddString + sComma : sComma;
		}
		
		// 전체 이펙트 연출이 끝났을시.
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
