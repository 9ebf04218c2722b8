/*
 * Active-skill condition for attacks: it is usable only when targets are listed and the ball
 * holder belongs to the skill card's owner, and afterwards it triggers the attack button
 * automatically.
 */
using UnityEngine;

public class SK_Con_ActiveAttack : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }

    public override bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        // An empty target list blocks the skill before the ball owner is checked.
        if (CardPanelManager.Instance.m_TargetObjectList.Count == 0)
        {
            return false;
        }

        //BallOwner 만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner == BattleSkillCard.m_Owner)
        {
            return true;
        }

        return false;
    }

    public override bool IsAutoPlayAfterActiveSkill()
    {
        return true;
    }

    public override void ExecuteAutoPlayByActiveSkill(BattleCard BattleSkillCard)
    {
        BattleSkillCard.AutoPlayAttackBtnClick();
    }
}
