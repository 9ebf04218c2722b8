
/// <summary>
/// Skill condition that passes when a card's HP ratio is at or above a percentage threshold; the
/// effect check uses the target, while the passive check uses the card it is given.
/// </summary>
public class SK_Con_Ace_OverHP : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (OwnerSkill.Owner != null && Target != null)
        {
            float fTargetHp = Target.HP / Target.MaxHP;
            // ConditionValue is a percentage, so 50 becomes 0.5 and a target at 60 of 100 HP
            // passes.
            float fCondHp = ConditionValue * 0.01f;
            if (fTargetHp >= fCondHp)
            {
                return true;
            }
        }

        return false;
    }

    public override bool IsValidPassiveCondition(Card SkillCard,int conditionvalue)
    {
        float fTargetHp = SkillCard.HP / SkillCard.MaxHP;
        float fCondHp = conditionvalue * 0.01f;
        if (fTargetHp >= fCondHp)
        {
            return true;
        }

        return false;
    }
}
