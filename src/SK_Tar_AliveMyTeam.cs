/*
 * Targets the owner's living cards whose eSkillEffPos matches the skill card's own, and GetTarget
 * reports the owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_AliveMyTeam : SK_Tar_Base
{

	public SK_Tar_AliveMyTeam()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		return CardSkill.Owner;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		GetSameLineAliveTargetList(CardSkillEffect.Owner, CardSkillEffect.CardInfo, ref RetTarget);
	}
}
