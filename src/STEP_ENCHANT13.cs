/*
 * When this state wakes in the MAIN scene, the tutorial jumps to step 178.
 */
using UnityEngine;

// POPUP YES,NO
public class STEP_ENCHANT13 : TutorialState {
 
	void Awake()
	{
		if ( SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN )
		{
			SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(178);
		}
	}
}
