/*
 * On Awake, hides the tutorial object and starts card ATB and the round tick. After that, each
 * physics tick forces FindActionOrder false on the turn-start state whenever that component is
 * present.
 */
using UnityEngine;
public class STEP_MATCH_4_7 : TutorialState
{
	void Awake ()
	{
		ShowState(false);
		CardPanelManager.Instance.SetStartAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(true);
	}	
	void FixedUpdate ()
	{
		if(BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>() != null)
		{
			BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>().FindActionOrder = false;
		}
	}	
}
