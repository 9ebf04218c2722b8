/*
 * Repeats a sprite animation with a pause between plays. It waits m_fDelay seconds, then shows and
 * restarts the animation. Once the animation stops playing, it hides both and begins waiting
 * again.
 */
using UnityEngine;

public class CDelaySpriteAnimation : MonoBehaviour 
{
	
	public float 			m_fDelay;
	public UISprite 		m_Sprite;
	public UISpriteAnimation m_SpriteAnim;
	
	float 					m_fLocalTime;
	bool 					m_bSprPlaying;
	
	public void Initialize() 
	{
		// Returns to the waiting state; both fields already start at these values.
		m_fLocalTime = 0.0f;
		m_bSprPlaying = false;
	}
	

	
	void FixedUpdate() 
	{
		m_fLocalTime += Time.fixedDeltaTime;
		
		if(!m_bSprPlaying && m_fLocalTime >= m_fDelay)
		{
			m_bSprPlaying = true;
			m_Sprite.enabled = true;
			m_SpriteAnim.enabled = true;
			m_SpriteAnim.Reset();
		}
		else if(m_bSprPlaying && !m_SpriteAnim.isPlaying)
		{
			//초기화..
			m_fLocalTime = 0.0f;
			m_bSprPlaying = false;
			m_Sprite.enabled = false;
			m_SpriteAnim.enabled = false;
		}
	}		
}
