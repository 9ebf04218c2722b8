/*
 * Advances each targeted card's ATB gauge and updates its display. The skill value is converted
 * from percent to fraction, adjusted per target and registered as an effect. When registration
 * succeeds, the fraction becomes ATB points added to the card, and the card's panel redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateATB : SK_Eff_Base {
	public SK_Eff_IncRateATB()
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
		ExeEffIncreaseATB( _CardSkill, TargetList, index, SkillLv );
	}
	
	private void ExeEffIncreaseATB( CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv ) {
		var skill = DBManager.Instance.GetSkill( _CardSkill.SkillId );		
		
		var value = NumValCalculator.CalcSkillEffectValue( skill, index, _CardSkill.CardLevel, SkillLv );
		// 기존 ATB값에서 +a 되야 하는 값을 3000을 곱해서 기존 값에 +하면 된다.
		value /= 100.0f;
		
		var eff = eSKEFFECT.SK_Eff_IncRateATB;
		
		foreach ( var tc in TargetList ) {
			var atb = value;
			
			atb = GetEffectValueByPassiveTypeSkill( tc, skill.ePassiveType, atb );
			
			{
				var isAdd = true;
				SKCardEffect effect = null;
				
				effect = AddIncCardSkillEffect( ref isAdd, _CardSkill, tc, skill, eff,  atb, SkillLv );
				if ( !isAdd ) continue;
			
				// Scales the fraction to gauge points: a base of 10 gives 0.1 and 300 points. The
				// int cast truncates, so 0.0333 gives 99.9 and adds 99.
				var atbVal = 3.0f * 1000.0f * atb;
			
				tc.ATB += (int)atbVal;
			
				{
					// The owning player is needed to find the card's panel; with no panel manager
					// or no panel, ATB is still raised but nothing is redrawn.
					User player;
					if ( tc.IsUserPlayerCard() == true ) player = Singleton<BattleInfo>.Instance.UserPlayer;
					else player = Singleton<BattleInfo>.Instance.RivalPlayer;
				
					if ( CardPanelManager.Instance != null ) {
						var battleCard = CardPanelManager.Instance.GetBattleCard( player, tc );
						if ( battleCard != null ) {
							battleCard.UpdateATB();
						}
					}
				}
			}
		}
		
		UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_IncRateATB Value is {0}.", value));
	}
	
}
