/*
 * Daily package sub-scene: loading publishes its message box to MenuMain and passes it to any
 * pending opener, and unloading withdraws it.
 */
using UnityEngine;
using System;

public class SubScene_DailyPackage : SubScene
{
    public static Action<MsgBoxDailyPackage> OpenFunc { get; set; }

    public MsgBoxDailyPackage m_MsgBoxDailyPackage;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PACKAGE_DAILY; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxDailyPackage = m_MsgBoxDailyPackage;
        }

        // The opener is cleared before it runs, so it fires once per assignment and may set a new
        // one.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_MsgBoxDailyPackage);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxDailyPackage = null;
        }
    }
}
