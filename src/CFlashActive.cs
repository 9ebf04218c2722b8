/*
 * Blinks the UITexture on its own object by toggling it every tick (0.05 s by default) in
 * FixedUpdate, then removes itself; SetParam overrides the tick, count and starting flag.
 */
using UnityEngine;

public class CFlashActive : MonoBehaviour
{
	Transform m_transform;
	float m_fTickTime;
	int m_nTotalCount;
	int m_nCount;
	float m_fLocalTime;
	UITexture m_Texture;
	bool m_bFlag = true;
	
	void Awake()
	{
		m_transform = transform;
		m_Texture = m_transform.GetComponent<UITexture>();
		m_fTickTime = 0.05f;
		m_nTotalCount = 4;
	}
	
	public void SetParam(float fTickTime, int nCount, bool bFlag)
	{
		m_fTickTime = fTickTime;
		m_nTotalCount = nCount;
		m_bFlag = bFlag;
	}
	
	void FixedUpdate()
	{
		m_fLocalTime += Time.fixedDeltaTime;
		if(m_fLocalTime > m_fTickTime)
		{
			m_nCount++;
			m_fLocalTime = 0f;
			m_bFlag = !m_bFlag;
			m_Texture.enabled = m_bFlag;
		}
		
		// With the defaults (count 4, flag true), five toggles run before removal, and the texture
		// is left disabled.
		if(m_nCount > m_nTotalCount)
			Destroy(this);
	}
}
