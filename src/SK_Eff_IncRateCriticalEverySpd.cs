/*
 * Adds an effect tagged SK_Eff_IncRateCriticalEverySpd to each target card. The no-list entry
 * resolves targets through the skill's selector. The worker derives one base value from the skill
 * row and levels, then adjusts it for each card's passive type before attaching it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateCriticalEverySpd : SK_Eff_Base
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
		ExeEffIncRateCriticalEverySpd(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncRateCriticalEverySpd(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // A computed 8 becomes 0.08 after this division.
        num /= 100f;

        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateCriticalEverySpd;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Reset to the base on each iteration so per-card adjustments stay independent.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            // Passed by ref from true, so AddIncCardSkillEffect can report back per card.
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }

        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkEffect.ToString(), num));
    }
}
