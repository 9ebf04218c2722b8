/*
 * Targets one randomly chosen active on-screen card of the skill's owner, or no card when none is
 * active.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_OurOne : SK_Tar_Base
{
	public SK_Tar_OurOne()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		return CardSkill.Owner;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		GetTargetListOne(CardSkillEffect.Owner, CardSkillEffect, ref RetTarget);
	}
}
