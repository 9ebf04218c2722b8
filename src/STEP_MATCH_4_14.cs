/*
 * On Awake, hides the current tutorial object through the base ShowState.
 */
using UnityEngine;
public class STEP_MATCH_4_14 : TutorialState
{
	void Awake ()
	{
		ShowState(false);
	}	
}
