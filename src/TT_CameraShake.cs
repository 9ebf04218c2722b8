/*
 * Shakes the manager's current parent object. It adds a CCameraShakeLocal there if none exists,
 * enables it and calls StartShake(36, false).
 */
using UnityEngine;

public class TT_CameraShake : TT_Common
{
	public override void StartScript()
	{

        CCameraShakeLocal camshake = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.GetComponent<CCameraShakeLocal>();

        if (camshake == null)
        {
            // The component is added by its string name, so the lines below fetch it again through
            // GetComponent.
            SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.AddComponent("CCameraShakeLocal");
        }

        // Enabled explicitly because a component found above may have been left disabled.
        SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.GetComponent<CCameraShakeLocal>().enabled = true;

        SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.GetComponent<CCameraShakeLocal>().StartShake(36, false);
	}
}
