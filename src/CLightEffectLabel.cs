/*
 * Scales a label up to m_fScale over m_fTotalTime when the component starts. It centers the pivot
 * and sets the depth one above the given value. If back scaling was requested, a second tween
 * returns the label to unit scale. SetLightEffect must be called before Start, because Start reads
 * these values.
 */
using UnityEngine;

public class CLightEffectLabel : MonoBehaviour
{
	private UILabel m_Label;

	float m_fTotalTime;
	float m_fScale;
	int	m_nDepth;
	bool m_bBackScale;

	UITweener.Method m_Method;
	

	void Start()
	{
		m_Label = transform.GetComponent<UILabel>();
		// Pivot를 가운데로 맞춤.
		m_Label.pivot = UIWidget.Pivot.Center;
		m_Label.depth = m_nDepth + 1;
		TweenScale ts = TweenScale.Begin(gameObject, m_fTotalTime,new Vector3(m_fScale,m_fScale,1));
		ts.method = m_Method;
		ts.onFinished = TweenScaleEnd;
		
	}

	public void SetLightEffect(float fTime, float fScale, int nDepth,bool BackScale,UITweener.Method method)
	{
		m_fTotalTime = fTime;
		m_fScale = fScale;
		m_nDepth = nDepth;
		m_bBackScale = BackScale;
		m_Method = method;
	}

	void TweenScaleEnd(UITweener tween)
	{
		if (m_bBackScale)
		{
			TweenScale ts = TweenScale.Begin(gameObject, m_fTotalTime,new Vector3(1,1,1));
			ts.method = m_Method;
		}
	}
}
