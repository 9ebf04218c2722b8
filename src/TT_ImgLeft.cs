/*
 * Shows a left image by passing the step's first value to TP_ImgLeft.SetImgLeft. An object
 * GetObject finds under the name TT_ImgLeft is updated in place. Otherwise the prefab is created
 * under the manager's current parent at local z -1 and given that name.
 */
using UnityEngine;

public class TT_ImgLeft : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_ImgLeft";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            obj.GetComponent<TP_ImgLeft>().SetImgLeft(m_TutorialData.TT_TValue1);
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_ImgLeft")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        // Sits at z -1, in front of the gray image's z -2.
        obj.transform.localPosition = Vector3.back * 1;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;

        obj.GetComponent<TP_ImgLeft>().SetImgLeft(m_TutorialData.TT_TValue1);
	}
}
