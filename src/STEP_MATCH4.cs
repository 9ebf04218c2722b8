/*
 * On Awake, if the main menu exists, turns off drag handling on its ContentButton_0 content.
 */
using UnityEngine;
public class STEP_MATCH4 : TutorialState
{
	void Awake ()
	{
		if(MenuMain.instance!=null)
		{
			GameObject matchEnter = MenuMain.instance.gameContents.transform.Find("ContentButton_0").gameObject;	
			matchEnter.GetComponent<UIDragPanelContents>().enabled = false;
		}
	}	
}
