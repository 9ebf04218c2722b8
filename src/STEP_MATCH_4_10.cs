/*
 * On each physics tick, and only in the battle scene, stops all card ATB and the round tick.
 */
using UnityEngine;
public class STEP_MATCH_4_10 : TutorialState
{
	void FixedUpdate ()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}
	}	
}
