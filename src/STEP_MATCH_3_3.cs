/*
 * On Awake, if the main menu exists, disables the UIDragPanelContents on its ContentButton_0
 * entry.
 */
using UnityEngine;
public class STEP_MATCH_3_3 : TutorialState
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
