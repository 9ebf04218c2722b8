/*
 * Log line showing the localized string for key log_text_dan, in the owner's colour.
 */
using UnityEngine;

public class LOG_GKDown : Log_Base
{
	public override void SetBattleLog(Card CardInfo ,User player , eBATTLELOG _type, int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		base.SetBattleLog(CardInfo , player , _type, value1);
		m_Label.text = SingletonBehaviour<DBManager>.Instance.GetText("log_text_dan");
	}
	
	
}
