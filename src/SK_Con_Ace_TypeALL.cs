
/// <summary>
/// Skill condition that passes for every target, with no type check.
/// </summary>
public class SK_Con_Ace_TypeALL : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }
}
