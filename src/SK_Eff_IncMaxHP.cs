/*
 * Raises the maximum HP of each targeted card and lifts current HP by the amount the maximum
 * actually grew. For each target, the base value is scaled by a receive rate, adjusted by passive
 * type and registered as an effect. MaxHP is read before and after that registration to find the
 * HP to add, and the card's panel is then refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncMaxHP : SK_Eff_Base {
	public SK_Eff_IncMaxHP()
		:base()
	{}
	
	// index : skill_datas.skill_effects.(index)
	public override void ExecuteSkillEffect( CardSkill _CardSkill, int index, int SkillLv ) {
		var TargetList = new List<Card>();
		_CardSkill.SkillTarget.GetTargetList( _CardSkill, ref TargetList );
		ExecuteSkillEffect( _CardSkill, TargetList, index, SkillLv );
	}
	
	public override void ExecuteSkillEffect( CardSkill _CardSkill, User player, int index, int SkillLv ) {
	}
	
	public override void ExecuteSkillEffect( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		ExeEffIncreaseMaxHP( _CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseMaxHP( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );		
		
		var addMaxHP = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		// Holds each target's MaxHP from just before the effect is added, not an increment.
		var increMaxHP = 0f;
		var newMaxHP = 0f;
		var eff = eSKEFFECT.SK_Eff_IncMaxHP;
		
		foreach ( var tc in TargetList ) {
			// Weather-influenced skills apply the full receive rate, while others apply the rate
			// without weather influence; for example, a base of 200 with a rate of 0.1 gives 220.
			var value = addMaxHP;
			
			// 대미지 수신률
			// rate_receive_hp = 받음, give_hp = 줌
			// 기후효과만 적용됨.
			if ( IsWeatherSkillInfluenceMaxHP( skill, eff ) ) 	value += value * tc.RateReceiveHP;
			else value += value * tc.RateReceiveHPExceptWeatherInfluence;
			
			value = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, value );
			
			increMaxHP = tc.MaxHP;

			var isAdd = true;
			SKCardEffect effect = null;
			
			effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, value, SkillLv );
			if ( !isAdd ) continue;
			
			// Read after AddIncCardSkillEffect, so its difference from the earlier reading drives
			// the HP increase: MaxHP going from 1000 to 1150.7 adds 150 after truncation, and an
			// unchanged MaxHP adds 0.
			newMaxHP = tc.MaxHP;
			
			// 맥스 체력이 증가된다면 hp도 같이 업데이트 치료 하지 않는 것이기 때문에...
			tc.HP += (int) (newMaxHP - increMaxHP);
			
			{
				User player;
				if ( tc.IsUserPlayerCard() == true ) player = Singleton<BattleInfo>.Instance.UserPlayer;
				else player = Singleton<BattleInfo>.Instance.RivalPlayer;
				
				if ( CardPanelManager.Instance != null ) {
					var battleCard = CardPanelManager.Instance.GetBattleCard( player, tc );
					if ( battleCard != null ) {
						battleCard.InitUpdateHP();
						
						var isAutoPlAfterActiveSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill( skill, null );
						if ( effect != null && effect.IsEffectShow ) {
							if ( skill.Sk_Type != eSkType.active || (skill.Sk_Type == eSkType.active && isAutoPlAfterActiveSkill != null ) ) {
								// The effect shows the adjusted value, which can differ from the
								// MaxHP change actually applied to HP.
								battleCard.ShowRecoverHPSkillEffect( eff, value );
								effect.IsEffectShow = false;
							} else if ( skill.Sk_Type == eSkType.active && BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill( skill ) ) {
								battleCard.ShowRecoverHPSkillEffect( eff, value );
								effect.IsEffectShow = false;
							}
						}
					}
				}
			}
		}
		
		// Logs the base amount from before the receive-rate and passive adjustments.
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncMaxHP Value is {0}.", addMaxHP));
	}
	
}
