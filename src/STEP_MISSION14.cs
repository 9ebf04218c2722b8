/*
 * Tutorial step with no members of its own; TutorialState supplies all of its behaviour.
 */
using UnityEngine;
public class STEP_MISSION14 : TutorialState
{
}
