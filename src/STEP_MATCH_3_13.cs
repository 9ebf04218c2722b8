/*
 * On Awake, hides the current tutorial object through the base ShowState.
 */
using UnityEngine;
public class STEP_MATCH_3_13 : TutorialState
{
	void Awake ()
	{
		ShowState(false);
	}	
}
