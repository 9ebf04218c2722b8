/*
 * Targets cards on the owner's side, taking them from a source chosen by the skill's two
 * conditions.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_MyTeam : SK_Tar_Base
{

	public SK_Tar_MyTeam()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		return CardSkill.Owner;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		Skill skill = DBManager.Instance.GetSkill(CardSkillEffect.SkillId);
		eSKCONDITION eCondition1 = (eSKCONDITION)skill.Sk_condition1;
		eSKCONDITION eCondition2 = (eSKCONDITION)skill.Sk_condition2;
		// If either condition passes IsTimingCheckAceAndPassive, targets come from the on-screen
		// panel plus the line-push card while LinePush is set. Otherwise they are m_CardList cards
		// sharing the skill card's eSkillEffPos, dead ones included.
		if (true == BattleSkillManager.Instance.IsTimingCheckAceAndPassive(eCondition1) ||
			true == BattleSkillManager.Instance.IsTimingCheckAceAndPassive(eCondition2))
		{
			GetCurLineTargetList(CardSkillEffect.Owner, ref RetTarget);
		}
		else
		{
			GetSameLineTargetList(CardSkillEffect.Owner, CardSkillEffect.CardInfo, ref RetTarget);
		}
	}
}
