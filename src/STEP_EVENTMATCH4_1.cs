/*
 * Tutorial step with an empty Awake and no other members of its own.
 */
using UnityEngine;

public class STEP_EVENTMATCH4_1 : TutorialState
{
	void Awake()
	{
	}
}
