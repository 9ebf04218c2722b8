/*
 * In the main scene, Awake jumps to step 201 when match 10103 has info and to step 179 otherwise.
 * In battle, Awake stops card ATB and the round tick. Update then re-stops both every frame and
 * clears FindActionOrder on the turn-start state, so these stay off for as long as the step lives.
 */
using UnityEngine;
public class STEP_MATCH_3_16 : TutorialState
{
	void Awake()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(Singleton<MatchManager>.Instance.GetMatchInfo(10103) != null)	
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(201);
			else
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(179);
		}
		else
			if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}						
	}	
	void Update()
	{
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
		// The turn-start component can be absent, so it is null-checked before its flag is
		// cleared.
		if(BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>() != null)
		{
			BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>().FindActionOrder = false;
		}
	}
}
