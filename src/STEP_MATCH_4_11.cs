/*
 * On Awake, and only in the battle scene, stops all card ATB once and turns the round tick off.
 */
using UnityEngine;
public class STEP_MATCH_4_11 : TutorialState
{
	void Awake ()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}
	}	
}
