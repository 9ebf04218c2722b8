/*
 * A pumpkin behaviour for the turn-win SWF that adds nothing to its base.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

public class CBattleMCTurnWin : BasePumpkinBehaviour
{

}
