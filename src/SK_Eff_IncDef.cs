/*
 * Raises defense on each targeted card by registering a flat defense-increase effect. One base
 * value is computed from the skill record and levels. For each target, a passive-type-adjusted
 * copy is passed to AddIncCardSkillEffect; no card stat is written directly here.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncDef : SK_Eff_Base {
	public SK_Eff_IncDef()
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
		ExeEffIncreaseDef(_CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseDef( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );
		
		// Computed once per cast, before the loop, so all targets share the same starting amount.
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		var eff = eSKEFFECT.SK_Eff_IncDef;
		
		foreach ( var tc in TargetList ) {
			var def = value;
			
			// Each target's adjustment starts again from the base value, so adjustments never
			// stack across cards.
			def = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, def );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff, def, SkillLv );
				if ( !isAdd ) continue;
			}
		}
			
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncDef Value is {0}.", value));
	}
	
}
