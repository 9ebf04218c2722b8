/*
 * Prepares the game list panel for one content type: it runs that type's setup, shows the panel,
 * initializes the shared menu content with false and the type, then resets the match button under
 * UnLockGroup.
 */
using UnityEngine;

public class GameListInfo : MonoBehaviour
{
	public MenuContent m_Content;

    public void SetGameListInfo(eCONTENT ContentType)
    {
        // Types outside these four skip setup but are still shown and initialized.
        switch(ContentType)
        {
            case eCONTENT.NORMAL : SetNormalInfo(); break;
            case eCONTENT.SPECIAL : SetSpecialInfo(); break;
            case eCONTENT.ALLSTAR : SetAllstarInfo(); break;
            case eCONTENT.PVP : SetLeagueInfo(); break;
        }

        gameObject.SetActive(true);
        m_Content.init(false, ContentType);

		m_Content.transform.Find("UnLockGroup").GetComponentInChildren<MatchButtonInfo>().Reset();        
    }

    private void SetNormalInfo()
    {
    }

    private void SetSpecialInfo()
    {
    }

    private void SetAllstarInfo()
    {
    }

    private void SetLeagueInfo()
    {        
    }
}
