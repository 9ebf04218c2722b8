/*
 * Collects every card of both players, user first and rival second, with no alive or position
 * filter.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_All : SK_Tar_Base
{

	public SK_Tar_All()
		: base()
	{
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		// 아군 타깃
		GetAllTargetList(Singleton<BattleInfo>.Instance.UserPlayer, CardSkillEffect, ref RetTarget);
		// 적군 타깃
		GetAllTargetList(Singleton<BattleInfo>.Instance.RivalPlayer, CardSkillEffect, ref RetTarget);
	}
}
