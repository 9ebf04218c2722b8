/*
 * Marker step type whose every behaviour is inherited from TutorialState.
 */
using UnityEngine;
public class STEP_MISSION9 : TutorialState
{
}
