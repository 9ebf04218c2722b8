/*
 * Opening the colosseum menu registers the colosseum list to receive SC_COLOSSEUM_INFO before the
 * info request is sent, then shows that list with no chapter.
 */
using UnityEngine;

public class GameMenuCOLOSSEUM : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_INFO, GetGameList(eCONTENT.COLOSSEUM) );
	    CS_ColosseumInfo msg = new CS_ColosseumInfo();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
        MenuMain.instance.SetGameList(eCONTENT.COLOSSEUM, null);
        return true;
    }
}
