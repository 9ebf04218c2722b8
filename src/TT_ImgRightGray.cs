/*
 * Shows a gray right image by passing the step's first value to TP_ImgRightGray.SetImgRightGray.
 * An object GetObject finds under the name TT_ImgRightGray is updated in place. Otherwise the
 * prefab is created under the manager's current parent at local z -2 and given that name.
 */
using UnityEngine;

public class TT_ImgRightGray : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_ImgRightGray";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            obj.GetComponent<TP_ImgRightGray>().SetImgRightGray(m_TutorialData.TT_TValue1);
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_ImgRightGray")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        // Sits at z -2, one unit behind the TT_ImgRight image.
        obj.transform.localPosition = Vector3.back * 2;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;

        obj.GetComponent<TP_ImgRightGray>().SetImgRightGray(m_TutorialData.TT_TValue1);
	}
}
