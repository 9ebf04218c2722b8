/*
 * Log line for a passive skill found by id value1, drawn as its localized symbol, a colon and a
 * description; CreateLog skips it when a passive entry with the same id already exists for that
 * player.
 */
using UnityEngine;

public class LOG_SkillPassive : Log_Base
{
	public override void SetBattleLog(Card CardInfo ,User player , eBATTLELOG _type, int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		base.SetBattleLog(CardInfo , player , _type, value1);
		
		Skill CSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(value1);
		Skill WeatherSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(Singleton<MatchManager>.Instance.GetWeatherSkillId(Singleton<BattleInfo>.Instance.Weather));
		
		// The five-value description is used only when the weather skill carries the support-rate
		// reduction and this skill is of the SUPPORT type.
		if( CSkill != null && WeatherSkill != null && BattleSkillManager.Instance.IsHaveSkillEffect(WeatherSkill , eSKEFFECT.SK_Eff_DecRateSupportType) && CSkill.ePassiveType == ePASSIVETYPE.SUPPORT )
		{
			// 기후스킬의 서포트 제한 스킬이 걸려있을 때 기후에 의한 사이드 서포트 어필 부분에 3가지 값을 보여줘야 됨.
			float[] value = new float[CSkill.SkEffectInfoList.Length];
			BattleSkillManager.Instance.GetSkillEffectValues(CSkill , ref value , value2 ,value3);

			for (int i = 0; i < value.Length; ++i)
			{
				// Each value v becomes v × (1 + RateSupportType); with a rate of 0.5, 4 becomes 6.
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
