
/// <summary>
/// Skill condition that passes only for a set target whose type is BAL.
/// </summary>
public class SK_Con_Ace_TypeBAL : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.BAL)
        {
            return true;
        }

        return false;
    }
}
