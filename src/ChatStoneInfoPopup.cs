/*
 * Shows the stone carried by a chat message in a popup over a back cover, and hides both on close.
 * msg must be non-null when opening, because its Stone is read.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// 채팅 스톤 정보 팝업 (Popup)
//--------------------------------------------------------------------------------
public class ChatStoneInfoPopup : MonoBehaviour
{
	public GameObject m_BackCover;
	public SpiritStoneBehaviour m_StoneSlot;
	
	public void Open( bool flag, ChatMessage msg = null )
	{
		if( true == flag )
		{
			m_BackCover.SetActive( true );
			gameObject.SetActive( true );

			m_StoneSlot.StoneInfo = msg.Stone;
		}
		else
		{
			m_BackCover.SetActive( false );
			gameObject.SetActive( false );
		}
	}

	void OnClickCloseBtn()
	{
		Open( false );
	}
}
