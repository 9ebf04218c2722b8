/*
 * Heals each targeted card by a skill-derived amount and refreshes its on-screen HP. Per target,
 * the base value is scaled by the card's receive rate, adjusted by passive type and registered as
 * an effect. Only when registration succeeds is the amount added to HP, after which the card's
 * panel is refreshed and the recovery effect may be shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncHP : SK_Eff_Base {
	public SK_Eff_IncHP()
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
		ExeEffIncreaseHP( _CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseHP( CardSkill _CardSkill, User player, int index, int SkillLv ) {
		
	}
		
	private void ExeEffIncreaseHP( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );		
		
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		var eff = eSKEFFECT.SK_Eff_IncHP;
		
		foreach ( var tc in TargetList ) {
			// The receive rate below scales the heal multiplicatively: a base of 100 with
			// RateReceiveHP 0.2 becomes 120, and a rate of -1 reduces it to 0.
			var hp = value;
			
			// 대미지 수신률
			// rate_receive_hp = 받음, give_hp = 줌
			hp += hp * tc.RateReceiveHP;
			
			hp = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, hp );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, hp, SkillLv );
				if ( !isAdd ) continue;
				
				// This runs after the isAdd check, so a target whose effect was not added is
				// neither healed nor refreshed on screen.
				tc.HP += hp;

				{
					// The panel lookup needs the owning player, chosen by whether the card belongs
					// to the user side.
					User player;
					if ( tc.IsUserPlayerCard() == true ) player = Singleton<BattleInfo>.Instance.UserPlayer;
					else player = Singleton<BattleInfo>.Instance.RivalPlayer;
					
					if ( CardPanelManager.Instance != null ) {
						var battleCard = CardPanelManager.Instance.GetBattleCard( player, tc );
						if ( battleCard != null ) {
							battleCard.InitUpdateHP();
							
							var isAutoPlAfterActiveSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill( skill, null );
							if ( effect != null && effect.IsEffectShow ) {
								// Non-active skills always show the recovery effect. Active ones
								// show it when IsAutoPlayAfterActiveSkill returns non-null, or
								// otherwise when the active-count check passes. Clearing
								// IsEffectShow stops a repeat showing for the same effect.
								if ( skill.Sk_Type != eSkType.active || (skill.Sk_Type == eSkType.active && isAutoPlAfterActiveSkill != null ) ) {
									battleCard.ShowRecoverHPSkillEffect( eff, hp );
									effect.IsEffectShow = false;
								} else if ( skill.Sk_Type == eSkType.active && BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill( skill ) ) {
									battleCard.ShowRecoverHPSkillEffect( eff, hp );
									effect.IsEffectShow = false;
								}
							}
						}
					}
				}
			}
		}
		
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncHP Value is {0}.", value));
	}
	
}
