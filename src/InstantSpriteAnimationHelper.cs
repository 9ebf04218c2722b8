/*
 * Shows the UISpriteAnimation on this GameObject when Play restarts it. Each frame it checks the
 * animation and hides that object once playback stops.
 */
using UnityEngine;

public class InstantSpriteAnimationHelper : MonoBehaviour
{
	private UISpriteAnimation	m_SprAni;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	void Init()
	{
		if ( m_SprAni == null )
		{
			m_SprAni = gameObject.GetComponent<UISpriteAnimation>();
		}
	}

	public void Play()
	{
		Init();

		m_SprAni.gameObject.SetActive( true );
		m_SprAni.Reset();
	}

	void Update()
	{
		if ( !m_SprAni.isPlaying )
		{
			m_SprAni.gameObject.SetActive( false );
		}
	}
}
