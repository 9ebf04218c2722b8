/*
 * Applies a rate-based increase to all abilities of each targeted card. The skill value is turned
 * into a fraction once. Each target then gets that fraction, adjusted by passive type and
 * registered as a card skill effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateALLAbility : SK_Eff_Base {
	public SK_Eff_IncRateALLAbility()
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
		ExeEffIncRateALLAbility( _CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncRateALLAbility( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );		
		
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		// Converts a percentage to a fraction: a value of 15 becomes 0.15, and this fraction, not
		// the percentage, is what targets receive and what is logged.
		value /= 100.0f;
		
		var eff = eSKEFFECT.SK_Eff_IncRateALLAbility;
		
		foreach ( var tc in TargetList ) {
			var spd = value;
			
			spd = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, spd );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, spd, SkillLv );
				if ( !isAdd ) continue;
			}
		}
		
		UnityEngine.Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eff.ToString(), value));
	}
	
}
