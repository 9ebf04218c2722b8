/*
 * Drives a computer-controlled card's choice of action in a battle turn by checking a fixed order
 * of rule sets and pressing the matching button on the acting card. StartBattleAI starts the
 * StartAI coroutine, which waits, sets up the target panels and then invokes StartAttack, a hook
 * left empty here for subclasses. Subclasses chain the protected rule methods; each returns true
 * once it has pressed a button, and the first true ends the chain. The acting card (m_ActionCard)
 * and the two users set by SetParam are shared by every rule, and FuncComplete is fired through
 * CompleteAI when a turn is done.
 */
using UnityEngine;
using System;
using System.Collections;

public class BattleAI : MonoBehaviour
{
	/// <summary>
	/// Seconds StartAI waits before setting up the panels.
	/// </summary>
	protected const float c_fBaseDelay = 0.5f;
	/// <summary>
	/// Seconds between panel setup and StartAttack; ExecuteSkillAI also subtracts this 0.2 from its
	/// skill probability.
	/// </summary>
	protected const float c_fStartAttackDelay = 0.2f;
	/// <summary>
	/// Added to the skill probability when the owner's spirits are at the maximum checked by
	/// IsMaxSpirits.
	/// </summary>
	protected const float c_fIncRateByMaxSpirits = 0.2f;

	/// <summary>
	/// Called by CompleteAI with this AI; stays null until SetParam runs.
	/// </summary>
	protected FuncCompleteDelegate FuncComplete;

	public delegate void FuncCompleteDelegate(BattleAI AI);

	protected User AIPlayer { get; set; }
	protected User RivalAIPlayer { get; set;}

	protected BattleCard m_ActionCard { get; set;}
	/// <summary>
	/// Set in Awake but not read by any rule shown here.
	/// </summary>
	protected int m_AttackPercent { get; set;}
	protected int m_AttackHPRate1 { get; set;}
	protected int m_AttackHPRate2 { get; set;}

	protected virtual void Awake()
	{
		m_AttackPercent = 80;
		m_AttackHPRate1 = 60;
		m_AttackHPRate2 = 20;
	}

	/// <summary>
	/// Must run before the AI acts, since the rules compare ball ownership against AIPlayer and
	/// read the rival goalkeeper through RivalAIPlayer.
	/// </summary>
	public void SetParam(FuncCompleteDelegate Complete, User _AIPlayer, User _RivalPlayer)
	{
		FuncComplete = Complete;
		AIPlayer = _AIPlayer;
		RivalAIPlayer = _RivalPlayer;
	}

	public void StartBattleAI(BattleCard ActionCard)
	{
		// Raises the command panel's click flag before the coroutine starts, so it is set during
		// the whole delayed decision.
		CommandPanelManager.Instance.CommandClick = true;
		StartCoroutine(StartAI(ActionCard));
	}

	public virtual void CompleteAI()
	{
		if(FuncComplete != null)
				FuncComplete(this);

	}

	/// <summary>
	/// During a tutorial, forces the scripted button for three card IDs while the current step lies
	/// in their step range; outside those cases it returns false and the normal rules go on.
	/// </summary>
	protected bool ExceptionTutorialAI()
	{
		if(TutorialManager.CreateInstance)
		{
			#region BlockBtnClick
			if(m_ActionCard.m_CardInfo.data.ID == 90102)
			{		
				eTutorialStep nextStep = (eTutorialStep)TutorialManager.Instance.m_CurrentStep;
				if(nextStep >= eTutorialStep.BATTLE_018 && nextStep <= eTutorialStep.BATTLE_028)
				{
					m_ActionCard.StealBtnClick();
					return true;
				}
			}
			#endregion
			#region PassBtnClick
			else if(m_ActionCard.m_CardInfo.data.ID == 90104)
			{		
				eTutorialStep nextStep = (eTutorialStep)TutorialManager.Instance.m_CurrentStep;
				if(nextStep >= eTutorialStep.BATTLE_058 && nextStep <= eTutorialStep.BATTLE_061)
				{
					m_ActionCard.PassBtnClick();
					return true;
				}
			}
			#endregion
			#region ShootBtnClick
			else if(m_ActionCard.m_CardInfo.data.ID == 90106)
			{
				// The shoot case also requires the owner to be in the forward position.
				if(m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
				{		
					eTutorialStep nextStep = (eTutorialStep)TutorialManager.Instance.m_CurrentStep;
					if(nextStep >= eTutorialStep.BATTLE_077 && nextStep <= eTutorialStep.BATTLE_097)
					{
						m_ActionCard.ShootBtnClick();
						return true;
					}
				}
			}
			#endregion
		}
		return false;
	}

	/// <summary>
	/// When the other side holds the ball and there are no defenders to target, the card marks its
	/// defence invalid and waits.
	/// </summary>
	protected bool ExceptionWaitAI()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner != AIPlayer && CardPanelManager.Instance.m_TargetObjectList.Count == 0)
		{
			m_ActionCard.SetInvalidDEF(true);
			m_ActionCard.WaitBtnClick(true, true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fires the active skill when the card can pay for it (spirits, ATB, skill condition) and a
	/// probability roll passes. The probability is skill level × 0.2, minus 0.2 unless
	/// Sk_condition1 is 45, plus 0.2 at maximum spirits when the level is above 1. Example: level 3
	/// gives 0.6 − 0.2 = 0.4, which is passed as 40; at maximum spirits it becomes 60. The roll
	/// happens even when a usability check has failed, but a failed check still blocks the skill.
	/// </summary>
	protected bool ExecuteSkillAI()
	{
		if(IsVaildSkillAIType() == false)
			return false;

		if(m_ActionCard.m_CardInfo.data.ActiveSkill != null)
		{
			bool NextContinue = m_ActionCard.IsValidSkillSpirits();
			if(NextContinue)
			{
				NextContinue = m_ActionCard.m_CardInfo.IsValidSkillATB();
			}
			if(NextContinue)
			{
				NextContinue = BattleSkillManager.Instance.IsValidActiveCondition(m_ActionCard.m_CardInfo.data.ActiveSkill, m_ActionCard);
			}

			// Skill level 0 gives 0 − 0.2, a negative rate.
			int SkillLv = m_ActionCard.m_CardInfo.GetSpecializeSkillLv(0);
			float fProbability = (SkillLv * 20f / 100f) - c_fStartAttackDelay;
			
			if(m_ActionCard.m_CardInfo.data.ActiveSkill.Sk_condition1 == 45)
			{
				fProbability = SkillLv * 20f / 100f;
			}
			if(IsMaxSpirits(m_ActionCard) == true && SkillLv > 1)
			{
				fProbability += c_fIncRateByMaxSpirits;
			}

			bool ValidSkillProbability = Util.IsSuccessProbabilityMinMax(1, 100, (int)(fProbability * 100));
			bool TargetSelectSkill = false;

			eSKTARGET Target_Section = (eSKTARGET)m_ActionCard.m_CardInfo.data.ActiveSkill.Sk_Target_Section;
			if(Target_Section == eSKTARGET.SK_Tar_EnemyTarget || Target_Section == eSKTARGET.SK_Tar_OwnerTarget)
			{
				TargetSelectSkill = true;
			}

			// HP-restoring skills are held back unless the team is hurt; see IsValidSkillIncHP.
			if(ValidSkillProbability)
			{
				ValidSkillProbability = IsValidSkillIncHP();
			}

			if(NextContinue == true && ValidSkillProbability == true)
			{
				if(TargetSelectSkill == true)
				{
					m_ActionCard.SkillBtnClick();
				}
				else
				{					
					m_ActionCard.SkillBtnClick();			
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// When the AI's side has the ball and nobody defends, it attacks straight away.
	/// </summary>
	private bool ExceptionNoTargetAI()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer && CardPanelManager.Instance.m_TargetObjectList.Count == 0)
		{
			m_ActionCard.AttackBtnClick();
			return true;
		}
		return false;
	}

	/// <summary>
	/// A goalkeeper card passes if its side holds the ball and blocks otherwise. The check looks at
	/// both the battle card and its card data.
	/// </summary>
	protected bool ExceptionGKAI()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(m_ActionCard.IsGK() || m_ActionCard.m_CardInfo.IsGK == true)
		{
			if(Owner == AIPlayer)
			{
				m_ActionCard.PassBtnClick();
			}
			else
			{
				m_ActionCard.BlockBtnClick();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sums HP/MaxHP for every card the owner has, averages it over the card count and reports low
	/// HP when that average, as a percentage, is below 85.
	/// </summary>
	private bool IsLowHPAllCards(BattleCard _BattleCard)
	{
		float RateHP = 0f;
		foreach(Card card in _BattleCard.m_Owner.m_CardList)
		{
			RateHP += card.HP/card.MaxHP;
		}
		RateHP = RateHP / _BattleCard.m_Owner.m_CardList.Count;
		if(RateHP * 100f < 85f)
		{
			return true;
		}
		return false;	
	}
	
	/// <summary>
	/// 300 spirits counts as full.
	/// </summary>
	protected bool IsMaxSpirits(BattleCard AICard)
	{		
		return AICard.m_Owner.BattleSpirits >= 300;
	}

	/// <summary>
	/// Runs the ball-holder rules first, but only outside tutorials and only when the acting card's
	/// side has the ball. In order they cover a line-push goalkeeper, a forward's shot at a downed
	/// or nearly empty goalkeeper, a lone-defender breakthrough, a ball received from a skill pass
	/// or a normal pass, and the line-push hook. Each rule that acts calls CompleteAI itself before
	/// returning true.
	/// </summary>
	protected bool PrevBattleBaseAI()
	{		
		if(TutorialManager.CreateInstance)
			return false;

		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == m_ActionCard.m_Owner)
		{
			// Assumes the enemy formation has a goalkeeper card; it is dereferenced without a null
			// check.
			Card EnemyGKCardInfo = BattlePlayManager.Instance.GetEnemyUser(m_ActionCard.m_Owner).GetFormationCard(eBATTLEPLAY_POSITION.POS_GK);
			eChType eType = m_ActionCard.m_CardInfo.data.CharInfo.Ch_Type;

			if(m_ActionCard.LinePush == true && ExceptionGKAI() == true)
			{
				CompleteAI();
				return true;
			}
			if(m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
			{
				// Chance shot: at most two defenders and the goalkeeper is dead, blacked out or at
				// 5% HP or less.
				if(CardPanelManager.Instance.m_TargetObjectList.Count <= 2)
				{
					if((EnemyGKCardInfo.IsDie() == true || EnemyGKCardInfo.IsBlackOut() == true || EnemyGKCardInfo.HPRate <= 0.05f ))//찬스상황에 슛 
					{
						if(PrevBattleBaseAIShoot())
						{
							CompleteAI();
							return true;
						}
					}
				}
				if(CardPanelManager.Instance.m_TargetObjectList.Count == 1)
				{
					if(eType == eChType.SPD || eType == eChType.BAL)//수비를 혼자 뚫었으면 슛
					{					
						GKTargetShootAI();
						CompleteAI();
						return true;
					}
				}
			}

			// The two pass checks need IncATKByPass > 0 and differ only in IncATKBySkillPass, so
			// at most one of them runs.
			if(m_ActionCard.m_CardInfo.IncATKByPass > 0 && m_ActionCard.m_CardInfo.IncATKBySkillPass == true)//스킬로 받은 패스는 패스하게 바뀜
			{
				if(PrevSkillReceiveBallBattleBaseAI())
				{				
					CompleteAI();
					return true;
				}
			}		
			if(m_ActionCard.m_CardInfo.IncATKByPass > 0 && m_ActionCard.m_CardInfo.IncATKBySkillPass == false)
			{		
				if(PrevReceiveBallBattleBaseAI())
				{
					CompleteAI();
					return true;
				}
			}

			if(m_ActionCard.LinePush)
			{
				if(LinePushBattleBaseAI())
				{
					CompleteAI();
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Shared decision chain; the first rule that acts wins, so the order sets priority (for
	/// example, the tutorial rules cannot override PrevBattleBaseAI, which is why it returns false
	/// during tutorials).
	/// </summary>
	protected bool BattleBaseAI()
	{
		if(PrevBattleBaseAI())
		{
			Debug.Log("PrevBattleBaseAI" );
			return true;
		}
		if(ExceptionTutorialAI())
		{
			Debug.Log("ExceptionTutorialAI" );
			return true;
		}
		if(ExceptionWaitAI())
		{
			Debug.Log("ExceptionWaitAI" );
			return true;		
		}
		if(ExceptionNoTargetAI())//수비가 없을시
		{
			Debug.Log("ExceptionNoTargetAI" );
			return true;
		}
		if(ExecuteSkillAI())
		{
			Debug.Log("ExecuteSkillAI" );
			return true;
		}
		if(ExceptionGKAI())
		{
			Debug.Log("ExceptionGKAI" );
			return true;
		}
		return false;
	}

	/// <summary>
	/// A forward whose side holds the ball shoots if it faces at most one defender or the
	/// goalkeeper has no HP and is dead or blacked out. Otherwise it shoots with 90% odds when ATK
	/// beats twice the goalkeeper's HP times the defender count. Example: goalkeeper HP 150 with 3
	/// defenders gives 300 × 3 = 900, so ATK 901 or more may shoot.
	/// </summary>
	protected bool BattleBaseShootAI1()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer && AIPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
		{
			Card EnemyGKCardInfo = RivalAIPlayer.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK);
			if(CardPanelManager.Instance.m_TargetObjectList.Count <= 1)
			{
				m_ActionCard.ShootBtnClick();		
				return true;
			}
			if(EnemyGKCardInfo.HP <= 0)
			{
				if(EnemyGKCardInfo.IsDie() == true || EnemyGKCardInfo.IsBlackOut() == true)
				{
					m_ActionCard.ShootBtnClick();		
					return true;				
				}
			}

			// Only reached with two or more defenders, because one or none already shot above.
			int DefenseCardsHP = (int)(EnemyGKCardInfo.HP * 2f) * CardPanelManager.Instance.m_TargetObjectList.Count;//점유율 90%

			if(m_ActionCard.m_CardInfo.ATK > DefenseCardsHP && Util.IsSuccessProbability(100, 90))
			{
				m_ActionCard.ShootBtnClick();		
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// With no defenders, attacks if the AI's side has the ball and steals otherwise.
	/// </summary>
	protected bool ExceptionAttackSteal()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer && CardPanelManager.Instance.m_TargetObjectList.Count == 0)
		{		
			m_ActionCard.AttackBtnClick();
			return true;
		}
		if(Owner != AIPlayer && CardPanelManager.Instance.m_TargetObjectList.Count == 0)
		{		
			m_ActionCard.StealBtnClick();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Attacks without a highest-ATB card from GetHighestATBCard. Otherwise it finds the lowest HP
	/// ratio and lowest HP among defenders and attacks only against exactly one defender: when its
	/// own HP ratio is at least the defender's, when the defender is at 20% or less, or with 80%
	/// odds when its own ratio is 80% or more. Every other case passes, so it always returns true.
	/// </summary>
	protected bool BattleBaseAttackAI()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		BattleCard HighestATBCard = CardPanelManager.Instance.GetHighestATBCard(Owner, m_ActionCard);
		if(HighestATBCard == null)
		{		
			m_ActionCard.AttackBtnClick();
			return true;
		}
		// Start values act as upper bounds that any real defender lowers; fTargetHP is not used
		// below.
		float fTargetHPRate = 1f;
		float fTargetHP = 10000f;
		for(int i=0 ; i<CardPanelManager.Instance.m_TargetObjectList.Count ; i++)
		{			
			Card TargetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>().m_CardInfo;

			if(fTargetHPRate > TargetCard.HP/TargetCard.MaxHP)
				fTargetHPRate = TargetCard.HP/TargetCard.MaxHP;
			if(fTargetHP > TargetCard.HP)
				fTargetHP = TargetCard.HP;
		}

		bool AttackBtnClick = false;
		if(CardPanelManager.Instance.m_TargetObjectList.Count == 1 && m_ActionCard.m_CardInfo.HPRate >= fTargetHPRate)
		{
			AttackBtnClick = true;
		}
		else if(CardPanelManager.Instance.m_TargetObjectList.Count == 1 && fTargetHPRate <= 0.2f)
		{
			AttackBtnClick = true;
		}
		else if(m_ActionCard.m_CardInfo.HPRate >= 0.8f && CardPanelManager.Instance.m_TargetObjectList.Count == 1 && Util.IsSuccessProbability(100, 80))
		{
			AttackBtnClick = true;
		}

		if(AttackBtnClick == true)
		{
			m_ActionCard.AttackBtnClick();
		}
		else
		{
			m_ActionCard.PassBtnClick();
		}
		return true;
	}
		
	/// <summary>
	/// Default chance play is an unconditional shot; subclasses may replace it.
	/// </summary>
	protected virtual bool PrevBattleBaseAIShoot()
	{//AI가 혼자 뚫어서 골찬스
		m_ActionCard.ShootBtnClick();		
		return true;
	}		

	/// <summary>
	/// For a ball received from a skill pass: the team's highest-ATK card shoots if the owner is in
	/// the forward position. In the midfield position it tries a long-shot skill, attacks when
	/// there are no defenders, and otherwise attacks when its HP ratio is at least 0.7 and lowest
	/// defender HP × defender count × 1.2 is at most its ATK. Example: HP 100 with 2 defenders
	/// needs ATK 240.
	/// </summary>
	protected virtual bool PrevSkillReceiveBallBattleBaseAI()
	{
		var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
		if(Owner == AIPlayer)
		{
			Card AIHighestATKCard = CardPanelManager.Instance.GetHighestATKCard(m_ActionCard.m_Owner, null);
			if(AIHighestATKCard == m_ActionCard.m_CardInfo && m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
			{
				m_ActionCard.ShootBtnClick();
				return true;	
			}			
			else if(m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
			{				
				if(m_ActionCard.IsValidMiddleShootSkill())//액션스킬 슛계열 중거리슛
				{
					var bResult = ExecuteSkillAI();
					if(bResult == true)
					{
						return true;
					}
				}

				if(CardPanelManager.Instance.m_TargetObjectList.Count == 0)
				{				
					m_ActionCard.AttackBtnClick();
					return true;
				}

				Card TargetCard = CardPanelManager.Instance.GetLowHPTargetCard();

				// With no low-HP target found it returns false, so later rules decide.
				if(TargetCard == null)
					return false;
				
				if(m_ActionCard.m_CardInfo.HPRate >= 0.7f && TargetCard.HP * CardPanelManager.Instance.m_TargetObjectList.Count * 1.2f <= m_ActionCard.m_CardInfo.ATK)
				{								
					m_ActionCard.AttackBtnClick();	

					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A forward shoots when the enemy goalkeeper is below 8% HP. In the midfield position, with
	/// its own side on the ball, it only tries a long-shot skill.
	/// </summary>
	protected virtual bool PrevReceiveBallBattleBaseAI()
	{					
		Card EnemyGKCardInfo = RivalAIPlayer.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK);
		if(m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
		{//FW일때 상대 GK 거의 직전이라면 무조건 슛
			if(EnemyGKCardInfo != null && EnemyGKCardInfo.HPRate < 0.08f)
			{
				m_ActionCard.ShootBtnClick();
				return true;
			}
		}
		else if(AIPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
		{//MF일때 
			var Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
			if(Owner == m_ActionCard.m_Owner)
			{
				if(m_ActionCard.IsValidMiddleShootSkill())//액션스킬 슛계열 중거리슛
				{
					var bResult = ExecuteSkillAI();
					if(bResult == true)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Hook for line-push play; returning false lets later rules run.
	/// </summary>
	protected virtual bool LinePushBattleBaseAI()
	{
		return false;
	}

	/// <summary>
	/// Steals when its own HP ratio is at least 0.7, or against exactly one defender with less HP
	/// or an HP ratio of 30% or less; otherwise it blocks. It always returns true.
	/// </summary>
	protected bool BattleBaseStealAI()
	{
		float fTargetHPRate = 1f;
		float fTargetHP = 10000f;
		
		for(int i=0 ; i<CardPanelManager.Instance.m_TargetObjectList.Count ; i++)
		{			
			Card TargetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>().m_CardInfo;
			if(fTargetHPRate > TargetCard.HP/TargetCard.MaxHP)
				fTargetHPRate = TargetCard.HP/TargetCard.MaxHP;
			if(fTargetHP > TargetCard.HP)
				fTargetHP = TargetCard.HP;
		}

		if(m_ActionCard.m_CardInfo.HPRate >= 0.7f)
		{
			m_ActionCard.StealBtnClick();	
		}
		else if(CardPanelManager.Instance.m_TargetObjectList.Count == 1 && m_ActionCard.m_CardInfo.HP > fTargetHP)
		{
			m_ActionCard.StealBtnClick();	
		}
		else if(CardPanelManager.Instance.m_TargetObjectList.Count == 1 && fTargetHPRate <= 0.3f)
		{
			m_ActionCard.StealBtnClick();			
		}
		else
		{
			m_ActionCard.BlockBtnClick();
		}

		return true;
	}

	/// <summary>
	/// Reads m_ActionCard rather than its parameter, so an override must assign m_ActionCard before
	/// calling this (BattleAI_ABI does).
	/// </summary>
	protected virtual IEnumerator StartAI(BattleCard ActionCard)
	{
		// Waits one frame, then the base delay, before touching the panels.
		yield return null;
		yield return new WaitForSeconds(c_fBaseDelay);

		#region BattlePanelManager 셋팅
		BattleCard TargetLeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();//상대 팀 마크 닉네임 텍스트		
		BattlePanelManager.Instance.SetAttackAndTargetLeader(m_ActionCard, TargetLeaderCard);
		#endregion

		CardPanelManager.Instance.MoveEnemyTargetCard(m_ActionCard);
		CardPanelManager.Instance.ShowCollaborationDefense();

		// Invoke looks up StartAttack by name, so the subclass override is the one that runs.
		Invoke("StartAttack", c_fStartAttackDelay);
	}

	protected virtual void StartAttack()
	{
	}
	
	protected virtual bool IsVaildSkillAIType()
	{
		return true;
	}

	/// <summary>
	/// Only blocks active skills with Sk_condition1 of 1 and an HP-rate increase effect, and only
	/// while the team is not low on HP; any other skill passes.
	/// </summary>
	protected bool IsValidSkillIncHP()
	{
		Skill actSkill = m_ActionCard.m_CardInfo.data.ActiveSkill;
		if(actSkill.Sk_Type == eSkType.active && actSkill.Sk_condition1 == 1 && BattleSkillManager.Instance.IsHaveSkillEffect(actSkill, eSKEFFECT.SK_Eff_IncRateHP) == true)
		{
			bool LowHP = IsLowHPAllCards(m_ActionCard);

			if(LowHP == false)
			{
				return false;
			}		
		}
		return true;
	}
	
	/// <summary>
	/// Lone-defender breakthrough: uses the active skill if the card can afford and trigger it,
	/// otherwise shoots. Unlike ExecuteSkillAI, there is no probability roll.
	/// </summary>
	void GKTargetShootAI()
	{
		if(m_ActionCard.m_CardInfo.data.ActiveSkill != null)
		{
			bool NextContinue = m_ActionCard.IsValidSkillSpirits();
			if(NextContinue == true)
			{
				NextContinue = m_ActionCard.m_CardInfo.IsValidSkillATB();
			}
			if(NextContinue == true)
			{
				NextContinue = BattleSkillManager.Instance.IsValidActiveCondition(m_ActionCard.m_CardInfo.data.ActiveSkill, m_ActionCard);
			}

			if(NextContinue == true )//자신이 발동할 수 있는 스킬일시
			{
				m_ActionCard.SkillBtnClick();			
			}
			else
			{				
				m_ActionCard.ShootBtnClick();				
			}
		}
		else
		{
			m_ActionCard.ShootBtnClick();
		}
	}

}
