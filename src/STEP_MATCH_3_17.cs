/*
 * Awake jumps to step 201 or step 179 in the main scene, depending on whether match 10103 has
 * info. In the battle scene, Awake stops card ATB and the round tick instead. Every frame, Update
 * holds both stopped and keeps FindActionOrder false on the turn-start state whenever that
 * component exists.
 */
using UnityEngine;
public class STEP_MATCH_3_17 : TutorialState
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
		if(BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>() != null)
		{
			BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>().FindActionOrder = false;
		}
	}
}
