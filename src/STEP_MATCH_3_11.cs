/*
 * Re-stops all card ATB and the round tick on each physics tick while this step is alive.
 */
using UnityEngine;
public class STEP_MATCH_3_11 : TutorialState
{
	void FixedUpdate ()
	{
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}	
}
