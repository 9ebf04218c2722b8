/*
 * Registers the rate-based attack-steal-per-HP effect on the skill's targets. The base value comes
 * from the skill record, the effect index and both levels, and is divided by 100. Each target
 * receives a copy adjusted by passive type, and AddIncCardSkillEffect reports through isAdd
 * whether the entry was added.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateAtkStealEveryHP : SK_Eff_Base {
	public SK_Eff_IncRateAtkStealEveryHP()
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
		ExeEffIncRateAtkStealEveryHP(_CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncRateAtkStealEveryHP( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );		

		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		
		// Converts percent to fraction, so a value of 5 is passed on as 0.05.
		value /= 100.0f;
		
		var eff = eSKEFFECT.SK_Eff_IncRateAtkStealEveryHP;
		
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
		
		// Using the enum name in the log keeps the label matched to eff.
		UnityEngine.Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eff.ToString(), value));
	}
	
}
