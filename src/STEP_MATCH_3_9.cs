/*
 * On every physics tick, stops all card ATB again and keeps the round tick off.
 */
using UnityEngine;
public class STEP_MATCH_3_9 : TutorialState
{
	void FixedUpdate ()
	{
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}	
}
