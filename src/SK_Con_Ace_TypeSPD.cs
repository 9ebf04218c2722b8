
/// <summary>
/// Skill condition that passes only for a set target whose type is SPD.
/// </summary>
public class SK_Con_Ace_TypeSPD : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Type == eChType.SPD)
        {
            return true;
        }

        return false;
    }
}
