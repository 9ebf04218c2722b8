/*
 * Tutorial step that halts the battle. Awake stops all card ATB and the round tick, and
 * FixedUpdate repeats both on every physics step while the battle scene is loaded. ShowState is
 * overridden to do nothing, so this step never changes its own visibility.
 */
using UnityEngine;
using System.Collections;

public class STEP_EVENTMATCH6 : TutorialState
{
	void Awake()
	{
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}

	void FixedUpdate()
	{
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}
	}

	public override void ShowState(bool bShow) {}
	
	private IEnumerator StopATB()
	{
		yield return new WaitForSeconds(0.3f);

		if(LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE)
		{
			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);
		}
	}
}
