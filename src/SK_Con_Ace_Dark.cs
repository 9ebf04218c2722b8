
/// <summary>
/// Skill condition that passes only when a target is set and its element is darkness.
/// </summary>
public class SK_Con_Ace_Dark : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Element == eChElement.darkness)
        {
            return true;
        }

        return false;
    }
}
