/*
 * Opening the all-star menu only sends an all-star list request to the network manager and reports
 * success.
 */
using UnityEngine;

public class GameMenuALLSTAR : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
        SingletonBehaviour<NetworkManager>.Instance.ReqAllStarList();
        return true;
    }
}
