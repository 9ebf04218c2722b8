/*
 * Registers an attack-steal increase effect on every card the skill targets. Targets come from the
 * skill's target selector, and one base value is computed once per cast. Each target receives its
 * own copy of that value, adjusted by the skill's passive type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncAtkSteal : SK_Eff_Base {
	public SK_Eff_IncAtkSteal()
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
		ExeEffIncreaseAtkSteal(_CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseAtkSteal( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );
		
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		var eff = eSKEFFECT.SK_Eff_IncAtkSteal;
		
		foreach ( var tc in TargetList ) {
			var att = value;

			// att is reset to the base value for each card before adjustment, so per-target
			// passive adjustments never accumulate across targets.
			att = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, att );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, att, SkillLv );
				if ( !isAdd ) continue;
			}
		}
			
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncAtkSteal Value is {0}.", value));
	}
	
}
