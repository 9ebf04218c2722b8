/*
 * Asks whether to keep the chain mission in progress or start a new one, showing the current chain
 * character next to the new one and holding the message to send. The new button sends that stored
 * message. The keep button closes the popup and, when the card info popup exists, switches it to
 * the current chain character if it shows another one, then opens the chain popup on the item at
 * CurChainPosition - 1.
 */
using UnityEngine;

public class CharChainConfirmPopup : MonoBehaviour
{
	public UISprite m_DoingCharImg;
	public UISprite m_NewCharImg;

	public CS_CharacterChain Msg { get; private set; }

	public void Open(Character newChar, CS_CharacterChain msg)
	{
		gameObject.SetActive(true);
		Msg = msg;

		ResourceManager.Instance.SetCharThumbnailImgSpr(m_DoingCharImg, DBManager.Instance.GetCharacter(Singleton<CharChainManager>.Instance.CurChainCharBaseID));
		ResourceManager.Instance.SetCharThumbnailImgSpr(m_NewCharImg, DBManager.Instance.GetCharacter(newChar.Ch_Number));
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void OnClickCloseBtn()
	{
		Close();
	}

	private void OnClickDoingBtn()
	{
		Close();
		if (CardInfoPopup.Instance != null)
		{
			if (CharChainManager.Instance.CurChainCharBaseID != CardInfoPopup.Instance.CardInfo.CharInfo.Ch_Number)
			{
				CardInfoPopup.Instance.Open(new InvenCard(0, CharChainManager.Instance.CurChainCharBaseID, 1), false, false, null, false, false, true, true, true);
			}
			ChainItem chainItem = CardInfoPopup.Instance.m_ChainItems[CharChainManager.Instance.CurChainPosition - 1];
			CardInfoPopup.Instance.m_CharChainPopup.Open(chainItem);
		}
	}

	private void OnClickNewBtn()
	{
		Close();
		NetworkManager.Instance.ReqSendMsg(Msg);
	}
}
