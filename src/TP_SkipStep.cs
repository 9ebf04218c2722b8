/*
 * Handler called by name that forwards a skip request to TutorialManager.SetSkipStep.
 */
using UnityEngine;

public class TP_SkipStep : MonoBehaviour {

	void SkipBtnClick()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetSkipStep();
	}

}
