/*
 * Creates the TP_DescImg prefab under the manager's current parent at local z -4 and names it
 * TT_DescImg. When GetObject already finds that name, it returns without changing anything.
 */
using UnityEngine;

public class TT_DescImg : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_DescImg";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_DescImg")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        obj.transform.localPosition = Vector3.back * 4;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;
	}
}
