/*
 * Has no overrides, so this step behaves exactly like a plain TutorialState.
 */
using UnityEngine;
public class STEP_TALK13 : TutorialState
{
}
