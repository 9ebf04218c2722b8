/*
 * Adds an effect tagged SK_Eff_IncRateDamageToMe to every selected card. Targets come from the
 * skill's selector when no list is given. The base value is computed once from the skill row and
 * levels, then adjusted for each card's passive type before it is attached.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateDamageToMe : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> targetList = new List<Card>();
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		// Forwards the filled list to the overload that applies the effect.
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffIncreaseRateDamageToMe(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncreaseRateDamageToMe(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Divides by 100; a computed 10 becomes 0.1.
        num /= 100f;

        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateDamageToMe;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Reset per card so adjustments stay independent between targets.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }

        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkEffect.ToString(), num));
    }
}
