/*
 * In battle, Awake turns on FindActionOrder and starts card ATB and the round tick once the user
 * player is at POS_DF. Update keeps polling for that position until the start has happened. In the
 * main scene, Awake jumps to step 201 or 179 depending on whether match 10103 has info.
 */
using UnityEngine;
public class STEP_MATCH_3_19 : TutorialState
{
	/// <summary>
	/// Set once ATB has been started, so the start in Awake and Update runs at most once per
	/// instance.
	/// </summary>
	bool StartATBCheck = false;
	void Awake()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
		{
			if(BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>() != null)
			{
				BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>().FindActionOrder = true;
			}
			// If the user player is not yet at POS_DF here, Update takes over the check on later
			// frames.
			if(!StartATBCheck && BattleInfo.Instance.UserPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
			{
				CardPanelManager.Instance.SetStartAllCardATB();
				BattlePlayManager.Instance.SetRoundTick(true);
				StartATBCheck = true;
			}
		}
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(Singleton<MatchManager>.Instance.GetMatchInfo(10103) != null)	
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(201);
			else
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(179);
		}																																
	}	
	/// <summary>
	/// Polls every frame; after StartATBCheck is set it no longer starts anything.
	/// </summary>
	void Update ()
	{
		if(!StartATBCheck && BattleInfo.Instance.UserPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
		{
			CardPanelManager.Instance.SetStartAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(true);
			StartATBCheck = true;
		}
	}	
	/// <summary>
	/// The exception hook moves the tutorial on by one step.
	/// </summary>
	public override void ExecuteException()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}
}
