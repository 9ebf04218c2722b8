/*
 * Re-stops card ATB and the round tick every physics step during battle.
 */
using UnityEngine;

public class STEP_EVENTMATCH6_5 : TutorialState
{
	void FixedUpdate()
	{
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}
	}
}
