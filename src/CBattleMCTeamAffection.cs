/*
 * Shows the team affection change as a label that slides in, waits and slides out.
 * SetTeamAffectionPoint must run before the num_P frame, because NumPointCallBack picks the label
 * from the stored point value. The tweens then chain through EndMoveCenter and the EndMoveOut
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

public class CBattleMCTeamAffection : BasePumpkinBehaviour
{
    public UILabel LabelSuccess;
    public UILabel LabelFail;

    UILabel LabelPoint;
    int m_nTeamAffectionPoint;

    /// <summary>
    /// Label y positions; the entry tween moves to index 1 (-40) and the exit tween moves to index
    /// 2 (30).
    /// </summary>
    float[] arPosY = {-95f, -40f, 30f};

	//OnStart is called once the SWF has been downloaded and prepared for display
	//as well as completely loaded.
	public override void OnStart()
	{
		base.OnStart();

        root.addFrameScript("num_P", NumPointCallBack);
        root.addFrameScript("alpha_P", AlphaPointCallBack);
        root.addFrameScript("end_P", EndPointCallBack);

        LabelSuccess.gameObject.SetActive(false);
        LabelFail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Positive points show as "+5" on the success label. Zero or negative points go to the fail
    /// label as "0" or "-3".
    /// </summary>
    public void SetTeamAffectionPoint(int nPoint)
    {
        //To display +Point is calculated.
        if (nPoint > 0)
            LabelSuccess.text = "+" + nPoint;
        else
            LabelFail.text = nPoint.ToString();

        m_nTeamAffectionPoint = nPoint;
    }

    void NumPointCallBack(CEvent e)
    {
        if( m_nTeamAffectionPoint > 0 )
        {
            LabelPoint = LabelSuccess;

            CSoundManager.Instance.PlaySound("snd_love_success_part2");
        }
        else        
            LabelPoint = LabelFail;    

        LabelPoint.gameObject.SetActive(true);
        // The move takes 0.4 s, and its finish starts the 0.5 s hold in EndMoveCenter.
        TweenPosition TwPos = TweenPosition.Begin(LabelPoint.gameObject, 0.4f, new Vector3(0f, arPosY[1], -2f));
        TwPos.method = UITweener.Method.EaseInOut;
        TwPos.onFinished = EndMoveCenter;

        LabelPoint.GetComponent<TweenAlpha>().Play(true);
        LabelPoint.GetComponent<TweenAlpha>().Reset();
    }

    void EndMoveCenter(UITweener tween)
    {
        //the A delay of 0.5 seconds occurs. The delay animation will be run.
        StartCoroutine(EndMoveOut());  
    }

    IEnumerator EndMoveOut()
    {
        yield return new WaitForSeconds(0.5f);

        TweenPosition TwPos = TweenPosition.Begin(LabelPoint.gameObject, 0.4f, new Vector3(0f, arPosY[2], -2f));
	 	TwPos.method = UITweener.Method.EaseInOut;
        // This binds the one-argument EndMoveOut overload, which is empty, so the chain stops
        // here.
        TwPos.onFinished = EndMoveOut;

        LabelPoint.GetComponent<TweenAlpha>().Play(false);
        LabelPoint.GetComponent<TweenAlpha>().Reset();
    }

    void EndMoveOut(UITweener tween)
    {

    }

    void AlphaPointCallBack(CEvent e)
    {

    }

    void EndPointCallBack(CEvent e)
    {

    }
}
