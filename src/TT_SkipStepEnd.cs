/*
 * Destroys the object named TT_SkipStep, which TT_SkipStepStart creates, when the manager finds
 * it.
 */
using UnityEngine;

public class TT_SkipStepEnd : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_SkipStep";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            Destroy(obj);
        }
	}
}
