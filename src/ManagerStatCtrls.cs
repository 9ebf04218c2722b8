/*
 * Fills a manager card's stat row with its level and with the icon and text for its character
 * position.
 */
using UnityEngine;

public class ManagerStatCtrls : MonoBehaviour
{
	public UILabel m_LvLabel;
	public UISprite m_PosIcon;
	public UILabel m_PosLabel;

	public void Print(InvenCard cardInfo)
	{
		m_LvLabel.text = cardInfo.Lv.ToString();
		m_PosIcon.spriteName = Singleton<ResourceManager>.Instance.GetManagerIconSprName(cardInfo.CharInfo.Ch_Position);
		m_PosLabel.text = Singleton<ResourceManager>.Instance.GetChPositionText(cardInfo.CharInfo.Ch_Position);
	}
}
