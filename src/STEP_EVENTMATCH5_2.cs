/*
 * Tutorial step that declares no members beyond those of TutorialState.
 */
using UnityEngine;

public class STEP_EVENTMATCH5_2 : TutorialState
{

}
