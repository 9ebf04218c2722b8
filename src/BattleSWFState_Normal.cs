/*
 * A normal SWF state with nothing beyond its BattleSWFState base.
 */
using UnityEngine;

public class BattleSWFState_Normal : BattleSWFState
{
}
