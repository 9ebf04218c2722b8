/*
 * Targets the opposing player's living cards on the line mapped from the skill card's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_AliveYourTeam : SK_Tar_Base
{

	public SK_Tar_AliveYourTeam()
		: base()
	{
	}

	public override User GetTarget(CardSkill CardSkill)
	{
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkill.Owner)
			return Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			return Singleton<BattleInfo>.Instance.UserPlayer;
	}

	public override void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		User yourPlayer = null;
		// Any owner other than UserPlayer maps to UserPlayer as the opponent.
		if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkillEffect.Owner)
			yourPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		else
			yourPlayer = Singleton<BattleInfo>.Instance.UserPlayer;

		eSKILL_EFF_POS eSkillEffectPos = CardSkillEffect.CardInfo.eSkillEffPos;
		// Mirrors the position: DF maps to FW, FW maps to DF, MF stays MF, and any other value is
		// kept as the card's own. So a DF skill card hits the opponent's living FW cards.
		if (CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.DF)
			eSkillEffectPos = eSKILL_EFF_POS.FW;
		else if (CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.MF)
			eSkillEffectPos = eSKILL_EFF_POS.MF;
		else if (CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.FW)
			eSkillEffectPos = eSKILL_EFF_POS.DF;
		GetLineAliveTargetList(yourPlayer, eSkillEffectPos, ref RetTarget);
	}
}
