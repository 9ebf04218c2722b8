/*
 * Log line for a skill found by id value1, shown as its localized symbol, a colon and a
 * description; if no such skill exists, the label keeps its prefab text.
 */
using UnityEngine;

public class LOG_SkillActive : Log_Base
{
	//SkillPassive = value1 =  Skill Id , value2 = skillEffectValue , value3 = skilltarget // 0 stat 1 rate 2 Card

	public override void SetBattleLog(Card CardInfo ,User player , eBATTLELOG _type, int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		base.SetBattleLog(CardInfo , player , _type, value1);
		
		Skill CSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(value1);


		Skill WeatherSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(Singleton<MatchManager>.Instance.GetWeatherSkillId(Singleton<BattleInfo>.Instance.Weather));
		
		// The weather branch applies only when the current weather's skill has the support-rate
		// reduction effect and this skill is of the SUPPORT passive type.
		if( CSkill != null && WeatherSkill != null && BattleSkillManager.Instance.IsHaveSkillEffect(WeatherSkill , eSKEFFECT.SK_Eff_DecRateSupportType) && CSkill.ePassiveType == ePASSIVETYPE.SUPPORT )
		{
			// 기후스킬의 서포트 제한 스킬이 걸려있을 때 기후에 의한 사이드 서포트 어필 부분에 3가지 값을 보여줘야 됨.
			float[] value = new float[CSkill.SkEffectInfoList.Length];			
			BattleSkillManager.Instance.GetSkillEffectValues(CSkill , ref value , value2 ,value3);

			for (int i = 0; i < value.Length; ++i)
			{
				// Each effect value is scaled by one plus the card's RateSupportType; 10 with a
				// rate of -0.3 becomes 7.
				value[i] = value[i] + value[i] * m_Card.RateSupportType;
			}

			m_Label.text = string.Format("{0}:{1}" , SingletonBehaviour<DBManager>.Instance.GetText(CSkill.Sk_na_id_Symbol) , CSkill.GetDescStrBySKCardEffect(value[0] , value[1] , value[2] , value[3] , value[4]));
		}
		else if(CSkill != null)
		{
			m_Label.text = string.Format("{0}:{1}" , SingletonBehaviour<DBManager>.Instance.GetText(CSkill.Sk_na_id_Symbol) , CSkill.GetDescStr(value2 , value3));
		}
	}
}
