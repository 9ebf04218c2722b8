/*
 * Opening the special menu only asks the network manager to refresh special matches and reports
 * success.
 */
using UnityEngine;


public class GameMenuSPECIAL : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
		SingletonBehaviour<NetworkManager>.Instance.ReqRefreshSpecialMatch();
        return true;
    }
}
