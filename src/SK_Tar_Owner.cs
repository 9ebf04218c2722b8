/*
 * Targets every card in the owner's m_CardList, dead ones included, and GetTarget returns the
 * owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_Owner : SK_Tar_Base
{
	public SK_Tar_Owner()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		return CardSkill.Owner;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		GetAllTargetList(CardSkillEffect.Owner, CardSkillEffect, ref RetTarget);
	}
}
