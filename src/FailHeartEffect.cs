/*
 * Plays a heart-break animation: the whole object moves by TweenPosition, then the left and right
 * halves each step through their TweenTransform groups and fade on the last one. StartFailHeart
 * calls onNumPoint at once and keeps onEnd for later. The final step of each half calls OnEnd,
 * which runs onEnd only for whichever half finishes first and then clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FailHeartEffect : MonoBehaviour
{
    public GameObject m_LeftHt = null;
    public GameObject m_RightHt = null;
    public List<GameObject> m_LeftPositions = new List<GameObject>();
    public List<GameObject> m_RightPositions = new List<GameObject>();

    private System.Action m_OnEndFunc = null;
    private System.Action m_OnNumPoint = null;

	
	public void StartFailHeart(System.Action onNumPoint = null, System.Action onEnd = null)
    {
        m_OnEndFunc = onEnd;
        m_OnNumPoint = onNumPoint;

        if (m_OnNumPoint != null)
        {
            m_OnNumPoint();
            m_OnNumPoint = null;
        }
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		tp.onFinished = StartBreak;
		tp.Reset();
		tp.Play(true);
	}

	private void StartBreak(UITweener tw)
	{
        StartSeqTransform(m_LeftHt, m_LeftPositions, 1);
        StartSeqTransform(m_RightHt, m_RightPositions, 1);
	}

	/// <summary>
	/// Starts every TweenTransform on pt whose tweenGroup equals index, and chains index + 1 while
	/// index + 1 &lt; pts.Count. For example, four positions run groups 1, 2 and 3, and group 3
	/// ends the effect and starts the fade.
	/// </summary>
	private void StartSeqTransform(GameObject pt, List<GameObject> pts, int index = 1)
	{
		TweenTransform[] tws = pt.GetComponents<TweenTransform>();
		foreach(var t in tws)
		{
			if(t.tweenGroup == index)
			{
                if (index + 1 < pts.Count)
                {
                    t.onFinished = tw =>
                    {
                        StartSeqTransform(pt, pts, index + 1);
                    };
                }
                else
                {
                    t.onFinished = OnEnd;

                    TweenAlpha talpha = pt.GetComponent<TweenAlpha>();
                    talpha.Reset();
                    talpha.Play(true);
                }
				
				t.Reset();
				t.Play(true);
			}
		}
	}

    private void OnEnd(UITweener tw)
    {
        if (m_OnEndFunc != null)
        {
            m_OnEndFunc();
            m_OnEndFunc = null;
        }
    }

    /// <summary>
    /// Needs at least one position per side; element 0 is the resting spot each half is put back
    /// to.
    /// </summary>
    public void ResetEffect()
    {
        gameObject.GetComponent<TweenPosition>().Reset();
        m_LeftHt.transform.localPosition = m_LeftPositions[0].transform.localPosition;
        m_RightHt.transform.localPosition = m_RightPositions[0].transform.localPosition;

        m_LeftHt.GetComponent<TweenAlpha>().Reset();
        m_RightHt.GetComponent<TweenAlpha>().Reset();
    }
}
