/*
 * Active-skill condition for a pass: it needs the ball holder's side, more than one live card on
 * that side, and a pass target found by CardPanelManager. The automatic follow-up passes to the
 * panel's current SkillTargetCard.
 */
using UnityEngine;

public class SK_Con_ActivePass : SK_Con_Base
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
        //BallOwner 만 발동 되도록 한다.
        if (BattlePlayManager.Instance.BallOwnCard.m_Owner != BattleSkillCard.m_Owner)
        {
            return false;
        }

        // With one or zero live cards there is nobody to pass to, so the count must reach two.
        if (CardPanelManager.Instance.LiveBattleCardCount(BattleSkillCard.m_Owner) <= 1)
        {
            return false;
        }

        // The card found here is only tested for null; the automatic pass later uses
        // SkillTargetCard.
        BattleCard NextPassBattleCard = CardPanelManager.Instance.GetValidActivePassSkillTargetCard(BattleSkillCard.m_Owner, BattleSkillCard);
        if (NextPassBattleCard == null)
        {
            return false;
        }

        return true;
    }

    public override void ExecuteAutoPlayByActiveSkill(BattleCard BattleSkillCard)
    {
        if (CardPanelManager.Instance.SkillTargetCard != null)
        {
            BattleSkillCard.AutoPlayPassBtnClick(CardPanelManager.Instance.SkillTargetCard);
        }
        else
        {
            BattleSkillCard.AutoPlayPassBtnClick(null);
        }
    }
}
