/*
 * Shows the TP_TouchScreen prefab and sets the SetPossibleBG area around it. With no step delay,
 * the area is first shrunk to zero and widened to the full 1140 by 640 after 0.3 seconds, which
 * holds input back briefly. With a delay, the full area is set at once. OnDisable restores the
 * full area as well.
 */
using UnityEngine;
using System.Collections;

public class TT_TouchScreen : TT_Common
{
    private const float c_fInputDelay = 0.3f;

    /// <summary>
    /// Deactivating the GameObject during the 0.3-second wait stops InputDelayException, so this
    /// call keeps the area from staying at zero.
    /// </summary>
    void OnDisable()
    {
        Vector3 CenterPos = new Vector3(0f, 0f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, 1140f, 640f);
    }

	public override void StartScript()
	{
        m_strObjName = "TT_TouchScreen";

        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        // An existing touch object is reused, but the area is still set again for this step.
        if (obj != null)
        {
            SetExceptionPossible();
            return;
        }

        obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_TouchScreen")) as GameObject;
        obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
        obj.transform.localPosition = Vector3.back;
        obj.transform.localScale = Vector3.one;
        obj.name = m_strObjName;

        SetExceptionPossible();
	}

    /// <summary>
    /// The zero-size hold applies only to steps whose TT_Delay is zero or less.
    /// </summary>
    void SetExceptionPossible()
    {
        if (m_fDelayTime <= 0f)
        {
            Vector3 CenterPos = new Vector3(0f, 0f, -1f);
            SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, 0f, 0f);

            StartCoroutine(InputDelayException());
        }
        else
        {
            Vector3 CenterPos = new Vector3(0f, 0f, -1f);
            SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, 1140f, 640f);
        }
    }

    IEnumerator InputDelayException()
    {
        yield return new WaitForSeconds(c_fInputDelay);

        Vector3 CenterPos = new Vector3(0f, 0f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, 1140f, 640f);
    }
}
