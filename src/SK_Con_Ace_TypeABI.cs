
/// <summary>
/// Skill condition that passes only for a set target whose type is ABI.
/// </summary>
public class SK_Con_Ace_TypeABI : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.ABI)
        {
            return true;
        }

        return false;
    }
}
