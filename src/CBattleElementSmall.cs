/*
 * Flashes an element icon after SetElement. FixedUpdate swaps the sprite between the base name and
 * the base name plus "_s" every 0.08 s for 10 swaps, about 0.8 s. It then restores the base sprite
 * and stops. SetElement depends on Awake having found the Icon child.
 */
using UnityEngine;

public class CBattleElementSmall : MonoBehaviour {

	private const float c_fTickTime = 0.08f;
	private const int c_nMaxTick = 10;
	
	UISprite	SprIcon;
	
	private bool	bEnable;
	private bool	bSwitch;
	private float	m_fTickTime;
	private int		m_nTickCount;
	
	private string	m_strIcon;


	#region Unity Event
	private void Awake()
	{
		SprIcon = transform.Find("Icon").GetComponent<UISprite>();
		SprIcon.gameObject.SetActive(false);
	}
	
	private void FixedUpdate()
	{
		if(bEnable == false)	return;
		
		if(bEnable == true)
		{
			// Once 10 swaps have happened, the blinking stays stopped even while bEnable is still
			// set.
			if(m_nTickCount >= c_nMaxTick)	return;
		}
		
		
		m_fTickTime += Time.fixedDeltaTime;
		if (m_fTickTime >= c_fTickTime)
		{
			m_fTickTime = 0.0f;
			bSwitch = !bSwitch;
			++m_nTickCount;
			
			// The first frame shown depends on bSwitch left over from earlier swaps, because
			// SetElement does not reset it.
			string TargetSpr = bSwitch ? m_strIcon : m_strIcon + "_s";
			
			SprIcon.spriteName = TargetSpr;
		}
		
		if(m_nTickCount >= c_nMaxTick)
		{
			SprIcon.spriteName = m_strIcon;
			bEnable = false;
			m_fTickTime = 0f;
		}
	}
	#endregion
	
	public void SetElement (eChElement element)
	{
		SprIcon.gameObject.SetActive(true);
		m_strIcon = CardPanelManager.Instance.GetBattleElement(element);
		SprIcon.spriteName = m_strIcon;
		bEnable = true;
		m_fTickTime = 0.0f;
	}
}
