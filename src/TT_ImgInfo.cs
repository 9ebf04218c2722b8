/*
 * Looks up the object named TT_ImgInfo and returns; nothing is created or changed in either case.
 */
using UnityEngine;

public class TT_ImgInfo : TT_Common
{
	public override void StartScript()
	{
        m_strObjName = "TT_ImgInfo";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            return;
        }
	}
}
