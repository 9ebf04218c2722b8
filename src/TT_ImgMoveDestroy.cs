/*
 * Plays the TweenPosition found on or below the object named by the step's first value in reverse.
 * When that tween finishes, it destroys the tween's parent object. If no tween is found, the
 * object is only renamed.
 */
using UnityEngine;

public class TT_ImgMoveDestroy : TT_Common
{
	public override void StartScript()
	{
        string strObjName = m_TutorialData.TT_TValue1;

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(strObjName);

        if (obj != null)
        {
            obj.name = obj.name + "(Delete)";

            TweenPosition tween = obj.GetComponentInChildren<TweenPosition>();
            if (tween != null)
            {
                tween.Play(false);
                // Play(false) sets the backward direction, and Reset then rewinds the tween to the
                // start of that backward run.
                tween.Reset();
                tween.onFinished = new UITweener.OnFinished(EndMoveDestory);
            }
        }
	}

    /// <summary>
    /// Destroys the tween's parent, which is the looked-up object only when the tween sits on one
    /// of its direct children.
    /// </summary>
    void EndMoveDestory(UITweener tween)
    {
        Destroy(tween.transform.parent.gameObject);
    }
}
