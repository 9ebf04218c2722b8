/*
 * Bubble effect that uses Effect_Base as it is and adds no members of its own.
 */
using UnityEngine;

public class Effect_Chaos : Effect_Base
{
}
