/*
 * Targets every card of the opposing player, dead ones included, with no position filter.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_Enemy : SK_Tar_Base
{

	public SK_Tar_Enemy()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		// The opponent is chosen by comparing against UserPlayer, so any owner other than
		// UserPlayer maps to UserPlayer.
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkill.Owner)
			return Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			return Singleton<BattleInfo>.Instance.UserPlayer;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		User yourPlayer = null;
		// Repeats GetTarget's comparison, so the collected cards match the reported player.
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkillEffect.Owner)
			yourPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			yourPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		GetAllTargetList(yourPlayer, CardSkillEffect, ref RetTarget);
	}
}
