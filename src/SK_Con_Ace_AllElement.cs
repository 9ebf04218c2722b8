/// <summary>
/// Skill condition that accepts any target and always returns true.
/// </summary>
public class SK_Con_Ace_AllElement : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }
}
