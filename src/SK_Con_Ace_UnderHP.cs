

/// <summary>
/// Skill condition that passes when a card's HP ratio is at or below a percentage threshold; the
/// effect check uses the target, while the passive check uses the card it is given.
/// </summary>
public class SK_Con_Ace_UnderHP : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (OwnerSkill.Owner != null && Target != null)
        {
            float fTargetHp = Target.HP / Target.MaxHP;
            float fCondHp = ConditionValue * 0.01f;
            if (fTargetHp <= fCondHp)
            {
                return true;
            }
        }

        return false;
    }

    public override bool IsValidPassiveCondition(Card SkillCard, int conditionvalue)
    {
        float fTargetHp = SkillCard.HP / SkillCard.MaxHP;
        // A conditionvalue of 30 becomes 0.3, so a card at 20 of 100 HP passes and one at 40
        // fails.
        float fCondHp = conditionvalue * 0.01f;
        if (fTargetHp <= fCondHp)
        {
            return true;
        }

        return false;
    }
}
