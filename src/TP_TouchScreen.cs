/*
 * Touch handler called by name that calls TutorialManager.SetNextStep.
 */
using UnityEngine;

public class TP_TouchScreen : MonoBehaviour {

	void ScreenTouch()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}

}
