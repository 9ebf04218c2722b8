/*
 * While the battle scene is loaded, re-stops card ATB and the round tick on every FixedUpdate.
 */
using UnityEngine;
public class STEP_MATCH_4_9 : TutorialState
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
