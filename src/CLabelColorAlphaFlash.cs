/*
 * Blinks a label by swapping its alpha between m_AlphaValue and the alpha it had at Awake. It
 * switches every m_TickTime seconds in FixedUpdate and has no end condition.
 */
using UnityEngine;

public class CLabelColorAlphaFlash : MonoBehaviour 
{

	private float m_OriginAlpha;

	public UILabel m_LabelAlpha;

	public float m_AlphaValue;
	public float m_TickTime;

	//플래쉬 계산용 로컬시간 + 스위치	
	private float m_fLocalTime;
	private bool m_bFlag;
	
	void Awake()
	{
        m_OriginAlpha = m_LabelAlpha.alpha;
	}
	
	void FixedUpdate() 
	{
		//로컬 타임은 그냥 무조건 계산
		m_fLocalTime += Time.fixedDeltaTime;
		
		if(m_fLocalTime >= m_TickTime)
		{
			m_fLocalTime = 0.0f;
			// The flag starts false, so the first switch applies m_AlphaValue.
			m_bFlag = !m_bFlag;

            if (m_bFlag == true)
            {
                m_LabelAlpha.alpha = m_AlphaValue;
            }
            else
            {
                m_LabelAlpha.alpha = m_OriginAlpha;
            }

		}
	}
	
}
