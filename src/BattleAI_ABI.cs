/*
 * AI for cards of the ABI character type. It stores the acting card and runs the base coroutine,
 * then in StartAttack tries in order the shared rules, the shooting rule, a pass whenever its own
 * side holds the ball, the no-defender rule, and finally attack or steal. Each branch ends the
 * turn with CompleteAI.
 */
using UnityEngine;
using System.Collections;

public class BattleAI_ABI : BattleAI 
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override IEnumerator StartAI(BattleCard ActionCard)
	{	
		// Both must be set before base.StartAI, which reads m_ActionCard.
		CardPanelManager.Instance.m_BattleActionCard = ActionCard;
		m_ActionCard = ActionCard;

		yield return StartCoroutine( base.StartAI(m_ActionCard ) );
	}

	protected override void StartAttack()
	{
		if(BattleBaseAI())
		{
			CompleteAI();
			return;
		}

		if(BattleBaseShootAI1())
		{		
			Debug.Log("BattleBaseShootAI1");
			CompleteAI();
			return;
		}
		
		if(PassAI2())
		{
			CompleteAI();
			return;
		}

		if(ExceptionAttackSteal())
		{
			CompleteAI();
			return;
		}

		Debug.Log("AttackORStealAI");	
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer)
		{
			if(BattleBaseAttackAI())
			{
				CompleteAI();
				return;
			}	
		}
		else
		{						
			if(BattleBaseStealAI())
			{
				CompleteAI();
				return;
			}			
		}
		CompleteAI();
	}

	/// <summary>
	/// When GetFindTypeCard returns an SPD-type card, it passes if that card is dead and otherwise
	/// tries its own skill and passes if the skill does not fire. The base rule runs only when no
	/// such card is found.
	/// </summary>
	protected override bool PrevSkillReceiveBallBattleBaseAI()
	{
		Card BlackOut = CardPanelManager.Instance.GetFindTypeCard(m_ActionCard, eChType.SPD);
		if(BlackOut != null)
		{
			if(BlackOut.IsDie())
			{
				m_ActionCard.PassBtnClick();
				return true;
			}
			bool bResult = ExecuteSkillAI();
			if(bResult == true)
			{
				return true;
			}
			m_ActionCard.PassBtnClick();
			return true;
		}

		if(base.PrevSkillReceiveBallBattleBaseAI() == true)
		{
			return true;
		}

		return false;
	}

	protected override bool PrevReceiveBallBattleBaseAI()
	{
		if(base.PrevReceiveBallBattleBaseAI() == true)
		{
			return true;
		}

		return false;
	}
	

	protected override bool IsVaildSkillAIType()
	{
		return true;
	}

	/// <summary>
	/// Passes whenever the AI's side holds the ball, so the later rules in StartAttack run only
	/// while the other side has it.
	/// </summary>
	bool PassAI2()
	{		
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer)
		{
			m_ActionCard.PassBtnClick();
			return true;
		}
		return false;
	}

}
