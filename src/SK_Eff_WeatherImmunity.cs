/*
 * Applies the SK_Eff_WeatherImmunity effect to every card a skill targets. Targets come from the
 * skill's SkillTarget. Each card gets its own passive-type-adjusted copy of the base value through
 * AddIncCardSkillEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_WeatherImmunity : SK_Eff_Base
{

	public SK_Eff_WeatherImmunity()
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
		ExeEffWeatherImmunity(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffWeatherImmunity(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = DBManager.Instance.GetSkill(_CardSkill.SkillId);
		// Unlike the rate effects in this set, this value is not divided by 100, so a calculated
		// 25 is applied as 25.
		float value = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_WeatherImmunity;

		foreach (Card card in TargetList)
		{
			// Each card starts from the shared base value, so adjustments do not carry over
			// between cards.
			float effectValue = value;
			effectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, effectValue);

			bool bCheckInside = true;
			SKCardEffect skEffect = null;
			skEffect = AddIncCardSkillEffect(ref bCheckInside, _CardSkill, card, skill, eEffect, effectValue, SkillLv);
			if (true != bCheckInside)
				continue;
		}
		Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffect.ToString(), value));
	}
}
