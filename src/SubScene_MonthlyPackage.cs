/*
 * Monthly package sub-scene: loading publishes its message box to MenuMain and passes it to any
 * pending opener, and unloading withdraws it.
 */
using UnityEngine;
using System;

public class SubScene_MonthlyPackage : SubScene
{
    public static Action<MsgBoxMonthlyPackage> OpenFunc { get; set; }

    public MsgBoxMonthlyPackage m_MsgBoxMonthlyPackage;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PACKAGE_MONTHLY; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxMonthlyPackage = m_MsgBoxMonthlyPackage;
        }

        // The opener is cleared before it runs, so it fires once per assignment and may set a new
        // one.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_MsgBoxMonthlyPackage);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxMonthlyPackage = null;
        }
    }
}
