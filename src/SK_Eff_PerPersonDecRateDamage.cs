/*
 * Applies the SK_Eff_PerPersonDecRateDamage effect to every card a skill targets, as a decrease.
 * The overload that takes no target list fetches targets from the skill's SkillTarget. The list
 * overload then computes a negative base value and gives each card an adjusted copy through
 * AddDecCardSkillEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_PerPersonDecRateDamage : SK_Eff_Base
{
	public SK_Eff_PerPersonDecRateDamage()
		: base()
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> TargetList = new List<Card>();
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
		ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// Has an empty body, so a call through this player overload applies nothing.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{

	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		ExeEffPerPersonDecRateDamage(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffPerPersonDecRateDamage(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = DBManager.Instance.GetSkill(_CardSkill.SkillId);
		// The calculated number is negated before it is divided by 100, so 15 becomes -0.15.
		float value = -NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		value = value / 100f;
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_PerPersonDecRateDamage;

		foreach (Card card in TargetList)
		{
			// Each card starts from the shared base value, so adjustments do not carry over
			// between cards.
			float effectValue = value;
			effectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, effectValue);

			bool bCheckInside = true;
			SKCardEffect skEffect = null;
			skEffect = AddDecCardSkillEffect(ref bCheckInside, _CardSkill, card, skill, eEffect, effectValue, SkillLv);

			if (true != bCheckInside)
				continue;
		}
		// The log takes its name from eEffect and shows the base value, not any per-card value.
		Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffect.ToString(), value));
	}
}
