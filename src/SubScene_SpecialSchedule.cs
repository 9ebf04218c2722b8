/*
 * Special schedule sub-scene identified as SPECIAL_SCHEDULE; both lifecycle overrides only call
 * the base class.
 */
using UnityEngine;

public class SubScene_SpecialSchedule : SubScene
{
    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.SPECIAL_SCHEDULE; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);
    }

    public override void OnUnload()
    {
        base.OnUnload();
    }
}
