/*
 * Adds an effect tagged SK_Eff_IncRateDef to each targeted card. Targets come from the skill's
 * selector unless a list is supplied. One base value is computed per cast, and each card receives
 * it after a passive-type adjustment.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateDef : SK_Eff_Base
{
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> targetList = new List<Card>();
		// A new list per call, filled in place by the selector.
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
		ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffIncreaseRateDef(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffIncreaseRateDef(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		// Divides by 100; a computed 30 becomes 0.3.
		num /= 100f;
		eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateDef;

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

		Debug.Log(string.Format("SkillEffect SK_Eff_IncRateDef Value is {0}.", num));
	}
}
