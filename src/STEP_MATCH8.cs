/*
 * On Awake, reads the chapter id from the NORMAL game list and passes it to
 * MatchManager.SetSaveShowNewLeagueMC.
 */
using UnityEngine;
public class STEP_MATCH8 : TutorialState
{
	void Awake ()
	{
		int ChapterId = MenuMain.instance.gameList.transform.Find(eCONTENT.NORMAL.ToString()).GetComponent<GameList>().GetChapterId();
		Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMC((int)ChapterId);	
	}	
}
