
/// <summary>
/// Skill condition that passes only for a set target whose type is SUP.
/// </summary>
public class SK_Con_Ace_TypeSUP : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.SUP)
        {
            return true;
        }

        return false;
    }
}
