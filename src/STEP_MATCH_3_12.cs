/*
 * On Awake, restarts card ATB and the round tick, then hides the current tutorial object.
 */
using UnityEngine;
public class STEP_MATCH_3_12 : TutorialState
{
	void Awake()
	{
		CardPanelManager.Instance.SetStartAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(true);
		ShowState(false);
	}	
}
