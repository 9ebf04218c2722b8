/*
 * Gives every targeted card an increase effect tagged SK_Eff_IncRateAtkStealEveryHPDec. The
 * no-list entry collects targets and forwards them to the list entry. That entry derives one base
 * value from the skill row and levels, then adjusts and attaches it card by card.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateAtkStealEveryHPDec : SK_Eff_Base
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
		ExeEffIncRateAtkStealEveryHPDec(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffIncRateAtkStealEveryHPDec(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		float num = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		// Scales the computed value down by 100, so a result of 25 becomes 0.25 before any
		// per-card adjustment.
		num /= 100f;

		eSKEFFECT eSkEffect = eSKEFFECT.SK_Eff_IncRateAtkStealEveryHPDec;
		float EffectValue;
		foreach (var card in TargetList)
		{
			// Reset from the shared base on each pass, so one card's passive-type adjustment never
			// leaks into the next card.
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
