/*
 * On every physics tick, stops all card ATB, turns the round tick off and disables the pass
 * command button's collider.
 */
using UnityEngine;
public class STEP_MATCH9 : TutorialState
{
	void FixedUpdate ()
	{
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
		// The collider is only touched while a parent command object exists, so ticks with no
		// command panel skip it.
		if(CommandPanelManager.Instance.ParentCommand != null)
		{
			CommandPanelManager.Instance.ParentCommand.transform.Find("CommandPass").Find("BattleCommandBtn").GetComponent<BoxCollider>().enabled = false;
		}
	}	
}
