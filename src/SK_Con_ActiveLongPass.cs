/*
 * Active-skill condition for a long pass: it is usable only by the ball holder's side when that
 * side is not at the forward position, and a long-pass action follows automatically.
 */
using UnityEngine;

public class SK_Con_ActiveLongPass : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }

    public override bool IsAutoPlayAfterActiveSkill()
    {
        return true;
    }

    public override bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        //장패스는 공격 포지션이 아닌경우에만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
        {
            return false;
        }

        //BallOwner 만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner != BattleSkillCard.m_Owner)
        {
            return false;
        }

        return true;
    }

    public override void ExecuteAutoPlayByActiveSkill(BattleCard BattleSkillCard)
    {
        BattleSkillCard.AutoPlayLongPassBtnClick();
    }
}
