/*
 * Active-skill condition for a steal: it is usable only while targets are listed and the ball is
 * held by the other side, after which the steal action runs automatically.
 */
using UnityEngine;

public class SK_Con_ActiveSteal : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }

    public override bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        // The target list is checked first, so an empty list fails even when the opponent holds
        // the ball.
        if (CardPanelManager.Instance.m_TargetObjectList.Count == 0)
        {
            return false;
        }

        //BallOwner 가 아닐때만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner != BattleSkillCard.m_Owner)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override bool IsAutoPlayAfterActiveSkill()
    {
        return true;
    }

    public override void ExecuteAutoPlayByActiveSkill(BattleCard BattleSkillCard)
    {
        BattleSkillCard.AutoPlayStealBtnClick();
    }
}
