/*
 * Trigger condition whose effect check always returns true, testing nothing.
 */
using UnityEngine;

public class SK_Con_AtAction : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        return true;
    }
}
