/*
 * Runs one battle card's AI turn with a fixed order of choices. StartAI records the acting card on
 * the card panel and locally, then runs the base coroutine. StartAttack tries skill, shooting,
 * steal-exception, attack and steal steps in priority order, stopping at the first that acts. Each
 * step checks who owns the ball and the AI player's current position, and several fall back to
 * ShootBtnClick, so once their branch is entered the card always acts. Every path through
 * StartAttack ends in CompleteAI, whether or not a step acted.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// BattleAI_SPD.cs
/// 배틀씬 SPD 수비수 AI 정보 관리 스크립트
/// </summary>
public class BattleAI_SPD : BattleAI
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override IEnumerator StartAI(BattleCard ActionCard)
    {
        // Both references are set before the base coroutine starts, so they hold this card for its
        // whole run.
        CardPanelManager.Instance.m_BattleActionCard = ActionCard;

        this.m_ActionCard = ActionCard;

        yield return StartCoroutine(base.StartAI(this.m_ActionCard));
    }

    protected override void StartAttack()
    {
        // 0순위 스킬 발동 로직
        if (BattleBaseAI() == true)
        {
            CompleteAI();
            return;
        }
        
        // 1순위 MF가 골대 앞에서 슈팅 : 수동으로 슈팅 처리
        if (ShootAI1() == true)
        {
            CompleteAI();
            return;
        }

        // 2순위 거리에 따른 슈팅
        if (BattleBaseShootAI1() == true)
        {
            CompleteAI();
            return;
        }

        // 3순위 SF 골문 일정 범위 들어오면 슈팅
        if (ShootAI2() == true)
        {
            CompleteAI();
            return;
        }

        // 예외처리 스틸~~~
        if (ExceptionAttackSteal() == true)
        {
            CompleteAI();
            return;
        }

        // 4순위 이후 공격 or 스틸
        Debug.Log("AttackORStealAI");
        // No earlier step acted, so the choice depends on who holds the ball: the AI side tries to
        // attack, the other side tries to steal.
        User OwnBallUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;

        if (OwnBallUser == AIPlayer)
        {
            if (BattleBaseAttackAI() == true)
            {
                CompleteAI();
                return;
            }
        }
        else
        {
            if (BattleBaseStealAI() == true)
            {
                CompleteAI();
                return;
            }
        }

        // Reached when the attack or steal step did not act; CompleteAI still runs so the turn
        // ends.
        CompleteAI();
    }

    protected override bool PrevBattleBaseAIShoot()
    {
        // Returns true on every path: a skill that fails to fire falls back to a shot.
        if (m_ActionCard.m_CardInfo.data.ActiveSkill != null)		// 액티브 스킬 존재, 발동해 보고
        {
            if (ExecuteSkillAI() == true)
            {
                return true;
            }
            else
            {
                m_ActionCard.ShootBtnClick();
                return true;
            }
        }
        else															// 액티브 스킬 없으니 슈팅
        {
            m_ActionCard.ShootBtnClick();
            return true;
        }
    }

    /// <summary>
    /// 스킬 볼 받은 카드 공격 처리
    /// </summary>
    protected override bool PrevSkillReceiveBallBattleBaseAI()
    {
        // At GK position the card tries its active skill if it has one and shoots otherwise,
        // always returning true; other positions defer to the base behaviour.
        if (m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK)
        {
            if (m_ActionCard.m_CardInfo.data.ActiveSkill != null)		// 액티브 스킬 존재, 발동해 보고
            {
                if (ExecuteSkillAI() == true)
                {
                    return true;
                }
                else
                {
                    m_ActionCard.ShootBtnClick();
                    return true;
                }
            }
            else														// 액티브 스킬 없으니 슈팅
            {
                m_ActionCard.ShootBtnClick();
                return true;
            }
        }
        else if (base.PrevSkillReceiveBallBattleBaseAI() == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 일반 볼 상황 공격 처리
    /// </summary>
    protected override bool PrevReceiveBallBattleBaseAI()
    {
        // At GK position the skill is tried and a failure falls back to a shot, so this branch
        // always returns true.
        if (m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK)
        {
            if (ExecuteSkillAI() == true)
            {
                return true;
            }
            else
            {
                m_ActionCard.ShootBtnClick();
                return true;
            }
        }
        else if (BattlePlayManager.Instance.BallOwnCard.m_Owner == AIPlayer)
        {
            if (AIPlayer.m_CurrentPosition != eBATTLEPLAY_POSITION.POS_GK)
            {
                if (AIPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF && m_ActionCard.IsValidMiddleShootSkill() == true)
                {
                    if (ExecuteSkillAI() == true)
                    {
                        return true;
                    }
                }

                // Reached only when the AI side holds the ball; an MF with a valid middle-shot
                // skill tries that first, and a failure falls through to the low-HP attack check.
                Card LowHPCard = CardPanelManager.Instance.GetLowHPTargetCard();

                if (LowHPCard != null)
                {
                    // Attacks only if this card's HP rate is at least 70% of the target's and its
                    // ATK is at least 130% of the target's HP; e.g. a target at HPRate 0.5 with HP
                    // 100 needs HPRate of at least 0.35 and ATK of at least 130.
                    if (m_ActionCard.m_CardInfo.HPRate >= LowHPCard.HPRate * 0.7f && m_ActionCard.m_CardInfo.ATK >= LowHPCard.HP * 1.3f)
                    {
                        m_ActionCard.AttackBtnClick();
                        return true;
                    }
                }
            }
        }

        // False lets StartAttack move on to its next step.
        return false;
    }

    protected override bool LinePushBattleBaseAI()
    {
        Card enemyGKCard = BattlePlayManager.Instance.GetEnemyUser(m_ActionCard.m_Owner).GetFormationCard(eBATTLEPLAY_POSITION.POS_GK);
        // Shoots only from GK position, when the enemy goalkeeper's HP rate is under 0.4 and an
        // 80-in-100 roll succeeds.
        if (m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK && enemyGKCard.HPRate < 0.4f && Util.IsSuccessProbability(100, 80)) //수비수 AI, 80%확률 슈팅
        {
            m_ActionCard.ShootBtnClick();
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// 1. MF가 골대 앞에서 슈팅한다면 수동으로 슈팅 처리
    /// </summary>
    private bool ShootAI1()
    {
        User OwnBallUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;
        if (OwnBallUser == AIPlayer && AIPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK)
        {
            // Despite its name, this keeps the lowest HP/MaxHP among GK targets; with no GK target
            // it stays 1 and the skill step below is skipped.
            float highHP = 1;
            for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; ++i)
            {
                Card cTempTarget = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>().m_CardInfo;
                if (cTempTarget.IsGK && highHP > cTempTarget.HP / cTempTarget.MaxHP)
                {
                    highHP = cTempTarget.HP / cTempTarget.MaxHP;
                }
            }

            // A ratio of 0.6 or less tries the skill first, e.g. a lowest ratio of 0.5 qualifies.
            if (highHP <= 0.6f)
            {
                if (ExecuteSkillAI() == true)
                {
                    return true;
                }
            }

            // Reached when the skill was not tried or did not fire, so this branch always acts and
            // returns true.
            m_ActionCard.ShootBtnClick();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 3. 적 SF가 골문 일정 범위 안으로 들어오면 슈팅
    /// </summary>
    private bool ShootAI2()
    {
        User OwnBallUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;
        if (OwnBallUser == AIPlayer && AIPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_GK)
        {
            // Shoots on a 50-in-100 roll; a failed roll returns false and StartAttack continues.
            if (Util.IsSuccessProbability(100,50)) //수비수 AI, 50%확률 슈팅
            {
                m_ActionCard.ShootBtnClick();
                return true;
            }
        }

        return false;
    }
}
