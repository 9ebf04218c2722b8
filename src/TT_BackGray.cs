/*
 * Adds the TP_BackGray prefab under the manager's current parent object, at local origin and unit
 * scale, and names it TT_BackGray. When GetObject already returns an object for that name, the
 * step leaves it unchanged.
 */
using UnityEngine;

public class TT_BackGray : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_BackGray";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            return;
        }
        else
        {
            obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_BackGray")) as GameObject;
            obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.name = m_strObjName;
        }

	}
}
