/*
 * Log line for a skill found by id value1, shown as its localized symbol, a colon and a
 * description built from value2 and value3; an unknown id leaves the label unchanged.
 */
using UnityEngine;

public class LOG_SkillItem : Log_Base
{
	// SkillPassive = value1 =  Skill Id , value2 = skillEffectValue , value3 = skilltarget // 0 stat 1 rate 2 Card
	public override void SetBattleLog(Card CardInfo ,User player , eBATTLELOG _type, int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		base.SetBattleLog(CardInfo , player , _type, value1);
		Skill CSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(value1);
		if(CSkill != null)
		{
			m_Label.text = string.Format("{0}:{1}" , SingletonBehaviour<DBManager>.Instance.GetText(CSkill.Sk_na_id_Symbol) , CSkill.GetDescStr(value2 , value3));
		}
	}
}
