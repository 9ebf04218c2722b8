/*
 * Defines an Awake with an empty body, so this step acts like a plain TutorialState.
 */
using UnityEngine;
public class STEP_TALK1 : TutorialState
{
	void Awake()
	{
	}					
}
