/*
 * Gives each targeted card an effect tagged SK_Eff_IncRateCriticalResist. Targets come from the
 * skill's selector unless a list is supplied. One base value is computed per cast, and each card
 * receives it after a passive-type adjustment.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateCriticalResist : SK_Eff_Base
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
		ExeEffIncRateCriticalResist(_CardSkill, TargetList, index, SkillLv);
	}

    private void ExeEffIncRateCriticalResist(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
        // Scales by 1/100, so a computed 50 becomes 0.5.
        num /= 100f;

        eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateCriticalResist;
        float EffectValue;
        foreach (var card in TargetList)
        {
            // Each card starts from the same base, so adjustments do not compound down the list.
            EffectValue = num;
            EffectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, EffectValue);
            
            var isDone = true;
            var cardEff = AddIncCardSkillEffect(ref isDone, _CardSkill, card, skill, eSkEffect, EffectValue, SkillLv);
            if (!isDone)
                continue;
        }

        // The logged value is the base, not any card's adjusted value.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkEffect.ToString(), num));
    }
}
