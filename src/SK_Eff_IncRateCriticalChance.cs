/*
 * Attaches an effect tagged SK_Eff_IncRateCriticalChance to every card the skill targets. When no
 * list is passed, the skill's own target selector supplies one. The base value is computed once
 * per cast and then adjusted per card by passive type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateCriticalChance : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		// Starts empty on every call and is filled in place by GetTargetList.
		List<Card> targetList = new List<Card>();
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffIncreaseRateCriticalChance(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncreaseRateCriticalChance(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Computed value scaled by 100 down, for example 20 becomes 0.2.
        num /= 100f;
        
        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateCriticalChance;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Reset per card so each adjustment begins from the same unadjusted base.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }
        
        Debug.Log(string.Format("SkillEffect SK_Eff_IncRateCriticalChance Value is {0}.", num));
    }
}
