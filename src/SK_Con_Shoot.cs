
/// <summary>
/// Condition that, for ace-type skills, passes only when the target's action status is SHOOT; all
/// other skill types always pass.
/// </summary>
public class SK_Con_Shoot : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(OwnerSkill.SkillId);
        if(skillInfo.Sk_Type == eSkType.ace)
        {
            if (Target.ActionStatus == ACTIONSTATUS.SHOOT)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
}
