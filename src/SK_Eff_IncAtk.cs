/*
 * Applies a flat attack-increase skill effect to each card the skill targets. The entry point
 * without a target list asks the skill's target selector for cards, then hands them to the list
 * overload. That overload computes one base value from skill data, card level and skill level. It
 * adjusts the value per target by passive type and registers it on each target as an effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncAtk : SK_Eff_Base {
	public SK_Eff_IncAtk()
		:base()
	{}
	
	// index : skill_datas.skill_effects.(index)
	public override void ExecuteSkillEffect( CardSkill _CardSkill, int index, int SkillLv ) {
		var TargetList = new List<Card>();
		// GetTargetList fills the fresh list through ref; if it comes back empty, the loop below
		// does nothing and only the log line runs.
		_CardSkill.SkillTarget.GetTargetList( _CardSkill, ref TargetList );
		ExecuteSkillEffect( _CardSkill, TargetList, index, SkillLv );
	}
	
	public override void ExecuteSkillEffect( CardSkill _CardSkill, User player, int index, int SkillLv ) {
	}
	
	public override void ExecuteSkillEffect( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		ExeEffIncreaseAtk(_CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseAtk( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );						
		
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );

		var eff = eSKEFFECT.SK_Eff_IncAtk;
		
		foreach ( var tc in TargetList ) {
			var att = value;

			att = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, att );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, att, SkillLv );
				if ( !isAdd ) continue;
			}
		}
			
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncAtk Value is {0}.", value));
	}
	
}
