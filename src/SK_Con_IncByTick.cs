
/// <summary>
/// Skill condition whose effect check always returns true, testing nothing.
/// </summary>
public class SK_Con_IncByTick : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }
}
