/*
 * Adds an effect tagged SK_Eff_IncRateCounterChance to every selected card. Targets come from the
 * skill's target selector when no list is given. The base value is computed once per cast from the
 * skill row, skill index, caster card level and skill level.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateCounterChance : SK_Eff_Base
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
		ExeEffIncreaseRateCounterChance(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncreaseRateCounterChance(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // A computed value of 15 becomes 0.15 here.
        num /= 100f;
        
        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateCounterChance;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Each card starts again from the unadjusted base, so adjustments do not stack across
            // the list.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            // isDone starts true and is passed by ref, so AddIncCardSkillEffect can clear it for
            // this card.
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }
        
        Debug.Log(string.Format("SkillEffect SK_Eff_IncRateCounterChance Value is {0}.", num));
    }
}
