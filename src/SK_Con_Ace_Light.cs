
/// <summary>
/// Skill condition that passes only when a target is set and its element is light.
/// </summary>
public class SK_Con_Ace_Light : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Element == eChElement.light)
        {
            return true;
        }

        return false;
    }
}
