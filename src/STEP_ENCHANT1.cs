/*
 * Tutorial state with no behavior beyond what TutorialState provides.
 */
using UnityEngine;

public class STEP_ENCHANT1 : TutorialState
{
}
