/*
 * Chooses one AI card's turn. When this side holds the ball, AttackAI runs before the base attack
 * logic; otherwise StealAI runs before the base steal logic. The skill check rules skills out only
 * when some target is under 35% HP.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BattleAI_PHY : BattleAI
{
	public BattleAI_PHY()
	{

	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override IEnumerator StartAI(BattleCard ActionCard)
	{
		CardPanelManager.Instance.m_BattleActionCard = ActionCard;
		m_ActionCard = ActionCard;
		yield return StartCoroutine(base.StartAI(m_ActionCard));
	}

	protected override void StartAttack()
	{
		if (BattleBaseAI())
		{
			CompleteAI();
			return;
		}

		if (BattleBaseShootAI1())
		{
			CompleteAI();
			return;
		}

		if (ExceptionAttackSteal())
		{
			CompleteAI();
			return;
		}

		Debug.Log("AttackORStealAI");

		User OwnBallPlayer = BattlePlayManager.Instance.BallOwnCard.m_Owner;

		if (OwnBallPlayer == AIPlayer)
		{
			if (AttackAI())
			{
				CompleteAI();
				return;
			}
			else if (BattleBaseAttackAI())
			{
				CompleteAI();
				return;
			}
		}
		else
		{
			// StealAI steals whenever its probability check passes, so the base steal logic runs
			// only when that check fails.
			if (StealAI())
			{
				CompleteAI();
				return;
			}
			else if (BattleBaseStealAI())
			{
				CompleteAI();
				return;
			}
		}

		CompleteAI();
	}

	protected override bool PrevReceiveBallBattleBaseAI()
	{
		if (base.PrevReceiveBallBattleBaseAI())
			return true;

		if (BattlePlayManager.Instance.BallOwnCard.m_Owner == AIPlayer && AIPlayer.m_CurrentPosition != eBATTLEPLAY_POSITION.POS_GK)
		{
			Card LowTargetCard = CardPanelManager.Instance.GetLowHPTargetCard();
			// This is the same weak-target attack as in BattleAI_INT: own HPRate must be at least
			// 0.7 times the target's, and ATK at least 1.3 times the target's HP.
			if (LowTargetCard != null && m_ActionCard.m_CardInfo.HPRate >= LowTargetCard.HPRate * 0.7f && m_ActionCard.m_CardInfo.ATK >= LowTargetCard.HP * 1.3f)
			{
				m_ActionCard.AttackBtnClick();
				return true;
			}
		}

		return false;
	}

	protected override bool IsVaildSkillAIType()
	{
		// With no targets this stays 1.0, so skills remain allowed; unlike BattleAI_BAL, there are
		// no target-count or own-HP limits.
		float LowTargetHPRate = 1.0f;
		for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
		{
			Card TargetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>().m_CardInfo;
			if (LowTargetHPRate > TargetCard.HP / TargetCard.MaxHP)
			{
				LowTargetHPRate = TargetCard.HP / TargetCard.MaxHP;
			}
		}
		if (LowTargetHPRate < 0.35f)
			return false;

		return true;
	}

	private bool AttackAI()
	{
		Card LowTargetCard = CardPanelManager.Instance.GetLowHPTargetCard();
		// Needs exactly one target at or below half HP; for example, a single target at 0.5
		// qualifies, but one at 0.6 does not.
		if (LowTargetCard != null && Util.IsSuccessProbability(100, 80) && CardPanelManager.Instance.m_TargetObjectList.Count == 1 && LowTargetCard.HPRate <= 0.5f)
		{
			m_ActionCard.AttackBtnClick();
			return true;
		}

		return false;
	}

	private bool StealAI()
	{
		if (Util.IsSuccessProbability(100, 80))
		{
			m_ActionCard.StealBtnClick();
			return true;
		}

		return false;
	}
}
