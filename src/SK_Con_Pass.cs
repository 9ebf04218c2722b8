/*
 * Condition that, for ace-type skills, passes only when the target is passing, either with a
 * normal PASS or a LONGPASS; non-ace skills always pass.
 */
using UnityEngine;


public class SK_Con_Pass : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(OwnerSkill.SkillId);
        if (skillInfo.Sk_Type == eSkType.ace)
        {

            if (Target.ActionStatus == ACTIONSTATUS.PASS || Target.ActionStatus == ACTIONSTATUS.LONGPASS)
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
