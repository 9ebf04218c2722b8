/*
 * Shows left-side description content by passing the step's first two values to
 * TP_DescLeft.SetDescLeft. An object GetObject finds under the name TT_DescLeft is updated in
 * place. Otherwise the prefab is loaded, parented under the manager's current object at local z
 * -5, and named.
 */
using UnityEngine;

public class TT_DescLeft : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_DescLeft";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            obj.GetComponent<TP_DescLeft>().SetDescLeft(m_TutorialData.TT_TValue1, m_TutorialData.TT_TValue2);
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_DescLeft")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        obj.transform.localPosition = Vector3.back * 5;
        obj.transform.localScale = Vector3.one;
        // Uses the same name as the GetObject lookup above.
        obj.name = m_strObjName;

        obj.GetComponent<TP_DescLeft>().SetDescLeft(m_TutorialData.TT_TValue1, m_TutorialData.TT_TValue2);
	}
}
