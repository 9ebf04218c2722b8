/*
 * Shows a right image by passing the step's first value to TP_ImgRight.SetImgRight. An object
 * GetObject finds under the name TT_ImgRight is updated in place. Otherwise the prefab is created
 * under the manager's current parent at local z -1 and given that name.
 */
using UnityEngine;

public class TT_ImgRight : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_ImgRight";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            obj.GetComponent<TP_ImgRight>().SetImgRight(m_TutorialData.TT_TValue1);
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_ImgRight")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        // Sits at z -1, in front of the gray image's z -2.
        obj.transform.localPosition = Vector3.back * 1;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;

        obj.GetComponent<TP_ImgRight>().SetImgRight(m_TutorialData.TT_TValue1);
	}
}
