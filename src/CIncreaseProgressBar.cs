/*
 * Animates a UISlider toward a goal value over m_fTotalTime while flickering. OnEnable records the
 * bar's starting value and resets the timers. SetParam stores the gap from that start to the goal.
 * FixedUpdate toggles the bar between the goal and the time-proportional value every
 * m_fChangeTickTime seconds. Once m_fTotalTime passes, it sets the goal, passes it to the callback
 * and disables itself.
 */
using UnityEngine;

public class CIncreaseProgressBar : MonoBehaviour
{
	public float 	m_fTotalTime;				//뛰고자 하는 총 시간
	public float 	m_fChangeTickTime;
	
	private UISlider	m_ProgressBar;
	
	private float 	m_fCurrentValue;			//뛰기전 진행바의 상태.	
	private float 	m_fGoalValue;				//뛰기 전과뛰고 나서의 차이.	
	
	private float		m_fLocalTime;				//LocalTime.	
	private float		m_fTickLocalTime;			//Tick 진행시간
	bool				m_bFullValueFlag = true;	//채우고 0으로 만들고 해당 부분 플래그.	
	
	//Event	Function.
	public delegate void EndAction(float fValue);
	private EndAction	m_EndAction;
	
	void Awake() { m_ProgressBar = transform.GetComponent<UISlider>() ; }
	
	void OnEnable() 
	{
		m_fLocalTime = 0.0f;
		m_fTickLocalTime = 0.0f;
		m_bFullValueFlag = true;
		 
		// SetParam subtracts this value, so call it after the component is enabled.
		m_fCurrentValue = m_ProgressBar.sliderValue;
		
	}	
	
	public void SetParam(float GoalValue,EndAction EndFunc)
	{
		// Bar at 0.3 with goal 0.9 stores 0.6.
		m_fGoalValue =  GoalValue - m_fCurrentValue;
		m_EndAction	=	EndFunc;
	}
	
	void FixedUpdate() 
	{
		m_fLocalTime += Time.fixedDeltaTime;
		m_fTickLocalTime += Time.fixedDeltaTime;
		
		if(m_fLocalTime >= m_fTotalTime)
		{
			m_ProgressBar.sliderValue = m_fCurrentValue + m_fGoalValue;
			if(null != m_EndAction)
				m_EndAction(m_ProgressBar.sliderValue);
     		this.enabled = false;
		}
		
		// Alternates the display: on flipped ticks it shows the full goal, otherwise the progress
		// so far. With 0.6 to add over 2s, at 1s that is 0.3 + 0.3 = 0.6.
		if(m_fTickLocalTime >= m_fChangeTickTime)
		{
		    m_fTickLocalTime = 0.0f;
			m_bFullValueFlag = !m_bFullValueFlag;
	        
		    if(m_bFullValueFlag)
    			m_ProgressBar.sliderValue = m_fCurrentValue + m_fGoalValue;
            else
			    m_ProgressBar.sliderValue = m_fCurrentValue + (m_fGoalValue / m_fTotalTime ) * m_fLocalTime;
        }
	}			
}
