/*
 * Targets every living card of the opposing player, whatever its position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_AliveAllYourTeam : SK_Tar_Base
{

	public SK_Tar_AliveAllYourTeam()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		// The opponent is chosen by comparing against UserPlayer, so any owner other than
		// UserPlayer, including the rival, maps to UserPlayer.
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkill.Owner)
			return Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			return Singleton<BattleInfo>.Instance.UserPlayer;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		User yourPlayer = null;
		// Uses the same comparison as GetTarget, so the player it reports and the cards it
		// collects always belong to the same side.
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkillEffect.Owner)
			yourPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			yourPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		GetAliveAllTargetList(yourPlayer, CardSkillEffect, ref RetTarget);
	}
}
