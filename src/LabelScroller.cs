/*
 * Scrolls a single-line label sideways inside its parent's clipping panel when the text runs past
 * the clip's right edge. Init measures how far the text overflows and sets the target position.
 * Update then loops through an optional start delay, a linear move from start to target over
 * m_Duration, and a pause of m_Interval before snapping back. Play and Stop reset the position and
 * the state flags, and Start begins playback on its own.
 */
using UnityEngine;

public class LabelScroller : MonoBehaviour
{
	public float	m_StartDelay;
	public float	m_Duration = 1.0f;
	public float	m_Interval;

	private bool	m_IsInit;

	private UILabel	m_Label;
	private UIPanel	m_Panel;

	private Vector3	m_From;
	private Vector3	m_To;

	private bool	m_IsPlaying;
	private bool	m_IsDelaying;
	private bool	m_IsIntervaling;
	private float	m_Delta;

	public void Init( bool bForced = false )
	{
		if( false == m_IsInit || bForced == true )
		{
			m_Label = GetComponent<UILabel>();
			m_Panel = transform.parent.GetComponent<UIPanel>();
			if( null == m_Label || null == m_Panel ) return;

			m_From		= m_Label.transform.localPosition;

			// 고정 레이블은 이벤트로만 Init()한다.
			if( m_Label is UIStaticLabel && bForced == false )
				return;

			Vector2	lineEndPos	= m_Label.CalculateLineEndPos( 1, true );

			Vector4	vClip		= m_Panel.clipRange;
			// Clip center x plus half the clip width, which is the clip's right edge.
			float	fHalfWidth	= vClip.x + vClip.z * 0.5f;

			if( fHalfWidth >= lineEndPos.x )
			{
				// Text that already fits disables the component and leaves m_IsInit false.
				enabled = false;
				return;
			}

			// Shifts the label left by the overflow: a clip right edge of 100 and a line end of
			// 160 move it 60 units left.
			m_To = new Vector3( m_From.x + fHalfWidth - lineEndPos.x, m_From.y, m_From.z );

			m_IsInit = true;
		}
	}

	void Update()
	{
		if( true == m_IsPlaying )
		{
			m_Delta += Time.deltaTime;

			if( true == m_IsDelaying )
			{
				// 딜레이
				if( m_Delta >= m_StartDelay )
				{
					m_IsDelaying		= false;
					m_Delta	= 0.0f;
				}
			}
			else if( true == m_IsIntervaling )
			{
				// 대기
				if( m_Delta >= m_Interval )
				{
					m_IsIntervaling			= false;
					m_Label.transform.localPosition = m_From;
					m_Delta			= 0.0f;

					// Each new loop repeats the start delay only when one is set.
					m_IsDelaying	= m_StartDelay > 0.0f ? true : false;
				}
			}
			else
			{
				// 스크롤
				float	fAmount = Mathf.Clamp01( m_Delta / m_Duration );
				m_Label.transform.localPosition = Vector3.Lerp( m_From, m_To, fAmount );

				if( m_Delta >= m_Duration )
				{
					m_IsIntervaling = true;
					m_Delta = 0.0f;
				}
			}
		}
	}

	void Start()
	{
		// 활성화되는 동시에 초기화 및 스크롤 시작
		Init();
		if( true == m_IsInit )
		{
			Play();
		}
	}

	public void Play()
	{
		if( false == m_IsInit )
		{
			Init();
			if( false == m_IsInit ) return;
		}

		enabled			= true;

		m_Delta			= 0.0f;

		m_Label.transform.localPosition = m_From;
		m_IsPlaying		= true;
		m_IsIntervaling	= false;
		m_IsDelaying	= m_StartDelay > 0.0f ? true : false;
	}

	public void Stop()
	{
		if( true == m_IsInit )
		{
			m_Label.transform.localPosition = m_From;
		}

		m_IsPlaying		= false;
		m_IsDelaying	= false;
		m_IsIntervaling	= false;

		enabled			= false;
	}
}
