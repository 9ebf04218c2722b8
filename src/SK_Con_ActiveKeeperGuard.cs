/*
 * Active-skill condition for a goalkeeper guard: it passes only for a living keeper on the side
 * without the ball, standing at POS_DF, not yet guarding and with a valid guard state, while the
 * ball holder is doing a skill shoot. IsAutoPlayAfterActiveSkill returns false, so no follow-up
 * action runs from here.
 */
using UnityEngine;

public class SK_Con_ActiveKeeperGuard : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }

    /// <summary>
    /// The checks run in order and the first failing one returns false, so every test must pass to
    /// reach true.
    /// </summary>
    public override bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        //BallOwner 1 명만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner == BattleSkillCard.m_Owner)
        {
            return false;
        }

        if (BattleSkillCard.m_Owner.m_CurrentPosition != eBATTLEPLAY_POSITION.POS_DF)
        {
            return false;
        }

        if (BattleSkillCard.GoalKeeperGuard == true)
        {
            return false;
        }

        if (BattleSkillCard.GetActiveGoalKeeperGuard().IsValidState() == false)
        {
            return false;
        }

        if (BattlePlayManager.Instance.BallOwnCard.m_CardInfo.ActionStatus != ACTIONSTATUS.SKILL_SHOOT)
        {
            return false;
        }

        if (BattleSkillCard.IsGK() == false)
        {
            return false;
        }

        if (BattleSkillCard.m_CardInfo.IsDie())
        {
            return false;
        }

        return true;
    }

    public override bool IsAutoPlayAfterActiveSkill()
    {
        //골방어는 자동으로 실행되지 않는다.
        return false;
    }
}
