/*
 * Opening the normal menu shows the NORMAL game list for the given chapter, which may be null, and
 * reports success.
 */
using UnityEngine;


public class GameMenuNORMAL : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
        MenuMain.instance.SetGameList(eCONTENT.NORMAL, ChapterData);
        return true;
    }
}
