/*
 * Chooses one AI card's turn. StartAI records the acting card. StartAttack then tries a fixed
 * chain of checks and calls CompleteAI after the first one that acts, or after all of them fail.
 * The overrides add HP-rate and target-count thresholds, each gated by an
 * IsSuccessProbability(100, 80) check.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BattleAI_BAL : BattleAI
{
	public BattleAI_BAL()
	{
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override IEnumerator StartAI(BattleCard ActionCard)
	{
		// Both are set before the base coroutine runs, because the overrides below read
		// m_ActionCard.
		CardPanelManager.Instance.m_BattleActionCard = ActionCard;
		m_ActionCard = ActionCard;
		yield return StartCoroutine(base.StartAI(m_ActionCard));
	}

	/// <summary>
	/// When this side holds the ball, AttackAI is tried before the base attack logic; otherwise
	/// only the base steal logic runs.
	/// </summary>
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
			if(AttackAI())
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

		// For example, HPRate 0.75 with two targets passes both thresholds; the probability check
		// is evaluated last, so it only runs then.
		if (m_ActionCard.m_CardInfo.HPRate >= 0.7f && CardPanelManager.Instance.m_TargetObjectList.Count <= 2 && Util.IsSuccessProbability(100, 80))
		{
			m_ActionCard.AttackBtnClick();
			return true;
		}

		return false;
	}

	protected override bool LinePushBattleBaseAI()
	{
		Card enemyGKCard = BattlePlayManager.Instance.GetEnemyUser(m_ActionCard.m_Owner).GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);

		// A goalkeeper shoots when the enemy keeper is under 40% HP; otherwise an attack needs own
		// HPRate of at least 0.8.
		if (m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK && enemyGKCard.HPRate < 0.4f && Util.IsSuccessProbability(100, 80))
		{
			m_ActionCard.ShootBtnClick();
			return true;
		}

		else if (m_ActionCard.m_CardInfo.HPRate >= 0.8f && CardPanelManager.Instance.m_TargetObjectList.Count <= 2 && Util.IsSuccessProbability(100, 80))
		{
			m_ActionCard.AttackBtnClick();
			return true;
		}

		return false;
	}

	protected override bool IsVaildSkillAIType()
	{
		float LowTargetHPRate = 1.0f;
		// Keeps the lowest target HP ratio, which stays 1.0 when there are no targets; for
		// example, ratios 0.5 and 0.3 give 0.3, which is below 0.35 and rules skills out.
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

		if (CardPanelManager.Instance.m_TargetObjectList.Count >= 3 || m_ActionCard.m_CardInfo.HPRate < 0.7f)
			return false;

		return true;
	}

	private bool AttackAI()
	{
		// The probability check runs first here, and a lone target is attacked whatever its HP.
		if(Util.IsSuccessProbability(100, 80) && CardPanelManager.Instance.m_TargetObjectList.Count == 1)
        {
			m_ActionCard.AttackBtnClick();
			return true;
        }

		if (CardPanelManager.Instance.m_TargetObjectList.Count <= 2 && m_ActionCard.m_CardInfo.HPRate >= 0.7f && Util.IsSuccessProbability(100, 80))
		{
			m_ActionCard.AttackBtnClick();
			return true;
		}

		return false;
	}
}
