using UnityEngine;


public class GameMenuSTORY : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
		// Always accepts without any setup.
		return true;
    }
}
