/*
 * Applies the SK_Eff_Over2IncRateATK effect to every card a skill targets. The overload that takes
 * no target list asks the skill's SkillTarget for one and passes it on. The list overload then
 * computes one base value from the skill data and gives each card its own adjusted copy through
 * AddIncCardSkillEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_Over2IncRateATK : SK_Eff_Base
{
	public SK_Eff_Over2IncRateATK()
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
		ExeEffOver2IncRateATK(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffOver2IncRateATK(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = DBManager.Instance.GetSkill(_CardSkill.SkillId);
		float value = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		// Divides the calculated number by 100, so 25 becomes 0.25 before any per-card adjustment.
		value = value / 100f;
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_Over2IncRateATK;

		foreach (Card card in TargetList)
		{
			// Each card starts again from the shared base value, so one card's passive-type
			// adjustment never carries over to the next card.
			float effectValue = value;
			effectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, effectValue);

			bool bCheckInside = true;
			SKCardEffect skEffect = null;
			skEffect = AddIncCardSkillEffect(ref bCheckInside, _CardSkill, card, skill, eEffect, effectValue, SkillLv);
			if (true != bCheckInside)
				continue;
		}
		Debug.Log(string.Format("SkillEffect SK_Eff_Over2IncRateATK Value is {0}.", value));
	}

}
