/*
 * Base for every battle log line: stores the card, the owning player and three values, finds the
 * child LabelLog, and tints it blue for the Player and orange for anyone else; subclasses then
 * write the text.
 */
using UnityEngine;

public class Log_Base : MonoBehaviour
{
	public Card m_Card;
	public User m_player;
	public eBATTLELOG m_Type;
	public int m_Value1;
	public int m_Value2;
	public int m_Value3;

	protected UILabel m_Label;

	public bool m_Move = true;

	public virtual void SetBattleLog(Card CardInfo ,User player , eBATTLELOG _type, int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		m_Card = CardInfo;
		m_player = player;
		
		m_Label = transform.Find("LabelLog").GetComponent<UILabel>();
		m_Label.color = GetPlayerColor(player);

		m_Value1 = value1;
		m_Value2 = value2;
		m_Value3 = value3;
	}

	Color GetPlayerColor(User player)
	{
		if(player is Player)
		{
			// 파랑
			return new Color(0.368627465f, 0.623529434f, 0.99607843f);
		}
		
		// 주황
		return new Color(0.996078431f, 0.3019608f, 0);
	}
}
