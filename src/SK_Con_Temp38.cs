/*
 * Condition that passes only when a target is set and its element is electric.
 */
using UnityEngine;

public class SK_Con_Temp38 : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (Target != null && Target.data.CharInfo.Ch_Element == eChElement.electric)
        {
            return true;
        }

        return false;
    }
}
