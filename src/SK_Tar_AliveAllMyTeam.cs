/*
 * Targets every living card the skill's owner holds, whatever its position, and GetTarget reports
 * the owner as the target player.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_AliveAllMyTeam : SK_Tar_Base
{

	public SK_Tar_AliveAllMyTeam()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		return CardSkill.Owner;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		GetAliveAllTargetList(CardSkillEffect.Owner, CardSkillEffect, ref RetTarget);
	}
}
