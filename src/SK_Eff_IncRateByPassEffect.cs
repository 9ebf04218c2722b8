/*
 * Attaches an increase effect tagged SK_Eff_IncRateByPassEffect to each target. The no-list entry
 * fills a target list and forwards it. The worker computes one base value per cast, then lets each
 * card's passive type reshape it before adding it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateByPassEffect : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> targetList = new List<Card>();
		// GetTargetList fills this new, empty list in place, so targets from an earlier cast
		// cannot carry over.
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffIncreaseRateByPassEffect(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncreaseRateByPassEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Dividing by 100 turns a computed 40 into 0.4, the value every target starts from.
        num /= 100f;
        
        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateByPassEffect;
        float EffectValue;
        foreach (var card in TargetList)
        {
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }

        // Reports the base value only, not the per-card values after the passive-type adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_IncRateByPassEffect Value is {0}.", num));
    }
}
