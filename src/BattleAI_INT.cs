/*
 * Chooses one AI card's turn in the same way as the other BattleAI subclasses, except that
 * StartAttack falls back only on the base attack and steal logic. The receive check adds an attack
 * on a weak target.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BattleAI_INT : BattleAI
{
	public BattleAI_INT()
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
			if (BattleBaseAttackAI())
			{
				CompleteAI();
				return;
			}
		}
		else
		{
			if (BattleBaseStealAI())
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

		// This applies only when this side holds the ball and is not at goalkeeper. For example,
		// own HPRate 0.6 against a target's 0.8 meets the 0.56 bar, and ATK 130 against target HP
		// 100 meets the 130 bar.
		if (BattlePlayManager.Instance.BallOwnCard.m_Owner == AIPlayer && AIPlayer.m_CurrentPosition != eBATTLEPLAY_POSITION.POS_GK)
		{
			// A null result skips the attack and falls through to false.
			Card LowTargetCard = CardPanelManager.Instance.GetLowHPTargetCard();
			if (LowTargetCard != null && m_ActionCard.m_CardInfo.HPRate >= LowTargetCard.HPRate * 0.7f && m_ActionCard.m_CardInfo.ATK >= LowTargetCard.HP * 1.3f)
			{
				m_ActionCard.AttackBtnClick();
				return true;
			}
		}

		return false;
	}
}
