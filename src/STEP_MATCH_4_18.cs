/*
 * Has no overrides, so this step behaves exactly like a plain TutorialState.
 */
using UnityEngine;
public class STEP_MATCH_4_18 : TutorialState
{
}
