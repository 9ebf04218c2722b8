/*
 * On waking in battle, restarts card ATB and the round tick, but only when ATB is currently
 * stopped.
 */
using UnityEngine;

public class STEP_EVENTMATCH6_7 : TutorialState
{
	void Awake()
	{
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE)
		{
			if(CardPanelManager.Instance.StopATB)
			{
				CardPanelManager.Instance.SetStartAllCardATB();
				BattlePlayManager.Instance.SetRoundTick(true);
			}
		}
	}
}
