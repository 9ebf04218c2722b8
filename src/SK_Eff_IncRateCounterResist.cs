/*
 * Adds an effect tagged SK_Eff_IncRateCounterResist to each targeted card. The no-list entry
 * builds the target list, and the worker computes one base value per cast. Each card then gets
 * that value adjusted for the skill's passive type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateCounterResist : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> targetList = new List<Card>();
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffDecreaseRateCounterEnemy(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffDecreaseRateCounterEnemy(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Divides by 100, so a computed 30 becomes 0.3.
        num /= 100f;
        
        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateCounterResist;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Start from the shared base each pass; without this reset one card's adjusted value
            // would feed the next card's adjustment.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }
        // Logs the base value before any per-card adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateCounterEnemy Value is {0}.", num));
    }
}
