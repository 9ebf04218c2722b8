/*
 * Creates the TP_SkipStep prefab under the manager's current parent and names it TT_SkipStep, so
 * TT_SkipStepEnd can look it up. When an object with that name already exists, nothing is done.
 */
using UnityEngine;

public class TT_SkipStepStart : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_SkipStep";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_SkipStep")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        // Gives a local position of (460, 280, -1).
        obj.transform.localPosition = Vector3.right * 460 + Vector3.up * 280 + Vector3.back;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;
	}
}
