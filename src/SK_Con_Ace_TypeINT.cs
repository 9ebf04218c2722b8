
/// <summary>
/// Skill condition that passes only for a set target whose type is INT.
/// </summary>
public class SK_Con_Ace_TypeINT : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.INT)
        {
            return true;
        }

        return false;
    }
}
