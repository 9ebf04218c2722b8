using UnityEngine;

public class GameMenu : MonoBehaviour
{
	/// <summary> GameMenu 셋팅.  </summary>
    public virtual bool SetGameMenu(Chapter ChapterData = null)
    {
        return false;
    }

	/// <summary> 인자로 넣은 컨텐츠에 맞는 컨텐츠리스트 스크립트를 반환한다. </summary>
	public GameList GetGameList(eCONTENT eType)
	{
		// Expects a child under gameList named exactly after the enum value.
		return MenuMain.instance.gameList.transform.Find(eType.ToString()).GetComponent<GameList>();
	}

}
