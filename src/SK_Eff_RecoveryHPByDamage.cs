/*
 * Applies the SK_Eff_RecoveryHPByDamage effect to every card a skill targets. Targets come from
 * the skill's SkillTarget. The base value is scaled by each card's own RateReceiveHP and then by
 * its passive-type adjustment. The result goes to AddIncCardSkillEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_RecoveryHPByDamage : SK_Eff_Base 
{
	public SK_Eff_RecoveryHPByDamage()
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
		ExeEffRecoveryHPByDamage(_CardSkill, TargetList, index, SkillLv);
	}

	private void ExeEffRecoveryHPByDamage(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		Skill skill = DBManager.Instance.GetSkill(_CardSkill.SkillId);
		float value = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardLevel, SkillLv);
		// Divides the calculated number by 100, so 20 becomes 0.2.
		value = value / 100f;
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_RecoveryHPByDamage;

		foreach (Card card in TargetList)
		{
			float effectValue = value;
			// Adds the card's RateReceiveHP share on top of the base: a base of 0.2 with a
			// RateReceiveHP of 0.5 gives 0.2 + 0.1 = 0.3 before the passive-type step.
			effectValue += effectValue * card.RateReceiveHP;
			effectValue = GetEffectValueByPassiveTypeSkill(card, skill.ePassiveType, effectValue);

			bool bCheckInside = true;
			SKCardEffect skEffect = null;
			skEffect = AddIncCardSkillEffect(ref bCheckInside, _CardSkill, card, skill, eEffect, effectValue, SkillLv);
			if (true != bCheckInside)
				continue;
		}
		// Logs the base value, not any card's boosted value.
		Debug.Log(string.Format("SkillEffect SK_Eff_RecoveryHPByDamage Value is {0}.", value));
	}
}
