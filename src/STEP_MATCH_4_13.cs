/*
 * On Awake, re-enables FindActionOrder on the turn-start state if it exists. It then shows the
 * tutorial object only while the command panel's parent is active, and hides it otherwise.
 */
using UnityEngine;
public class STEP_MATCH_4_13 : TutorialState
{
	void Awake ()
	{
		if(BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>() != null)
		{
			BattleSceneManager.Instance.GetComponent<BattleState_TurnStart>().FindActionOrder = true;
		}
		if(CommandPanelManager.Instance.ParentCommand.gameObject.activeSelf)
			ShowState(true);
		else
			ShowState(false);
	}	
}
