/// <summary>
/// Skill condition that always passes, whatever the target's type or element.
/// </summary>
public class SK_Con_Ace_AllTypeElement : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }
}
