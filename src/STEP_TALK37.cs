/*
 * Adds nothing to TutorialState, so the base ShowState and the no-op exception hooks apply.
 */
using UnityEngine;
public class STEP_TALK37 : TutorialState
{
}
