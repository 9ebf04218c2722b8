/*
 * Forwards the white-flash frame callback unchanged to the shared shooting behaviour in
 * CBattleMCShoot.
 */
using UnityEngine;
using pumpkin.events;

public class CBattleMCDefGoalFail3 : CBattleMCShoot
{
    protected override void WhiteFrameCallBack(CEvent e)
    {
        base.WhiteFrameCallBack(e);
    }
}
