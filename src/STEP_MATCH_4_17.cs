/*
 * On Awake, shows the tutorial object if the command panel's parent object is active, and hides it
 * otherwise.
 */
using UnityEngine;
public class STEP_MATCH_4_17 : TutorialState
{
	void Awake ()
	{
		if(CommandPanelManager.Instance.ParentCommand.gameObject.activeSelf)
			ShowState(true);
		else
			ShowState(false);
	}	
}
