/*
 * Attaches an effect tagged SK_Eff_IncRateDamageRedElement to each card the skill targets. The
 * no-list entry builds the list through the skill's target selector. The worker computes one base
 * value per cast and adjusts it per card for passive type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateDamageRedElement : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> targetList = new List<Card>();
		// A new list per call keeps earlier casts' targets out.
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffIncRateDamageRedElement(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncRateDamageRedElement(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Scales by 1/100; a computed 45 becomes 0.45.
        num /= 100f;
        
        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateDamageRedElement;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Each card's value starts again from the shared base.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            // isDone starts true and is passed by ref for the add call to update.
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }

        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkEffect.ToString(), num));
    }
}
