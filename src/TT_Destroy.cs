/*
 * Destroys the object whose name is given by the step's first value, when the manager finds one.
 */
using UnityEngine;

public class TT_Destroy : TT_Common
{
	public override void StartScript()
	{
        string strObjName = m_TutorialData.TT_TValue1;

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(strObjName);

        if (obj != null)
        {
            // Destroy only takes effect at the end of the frame, so the object is renamed first.
            // Until then it no longer carries the looked-up name.
            obj.name = obj.name + "(Delete)";
            Destroy(obj);
        }
	}
}
