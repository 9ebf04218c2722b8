/*
 * Active-skill condition for a middle shot: it passes only when the skill card's owner holds the
 * ball and stands at POS_MF, then triggers the middle-shoot action automatically.
 */
using UnityEngine;

public class SK_Con_ActiveMiddleShoot : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }

    public override bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        //BallOwner 만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner == BattleSkillCard.m_Owner
            && BattleSkillCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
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
        BattleSkillCard.AutoPlayMiddleShootBtnClick();
    }
}
