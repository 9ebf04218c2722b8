
/// <summary>
/// Skill condition that passes only for a set target whose type is PHY.
/// </summary>
public class SK_Con_Ace_TypePHY : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.PHY)
        {
            return true;
        }

        return false;
    }
}
