
/// <summary>
/// Skill condition that passes only when a target is set and its element is wind.
/// </summary>
public class SK_Con_Ace_Wind : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Element == eChElement.wind)
        {
            return true;
        }

        return false;
    }
}
