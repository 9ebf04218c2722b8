/*
 * Bonus package sub-scene: loading publishes its message box to MenuMain and passes it to any
 * pending opener, and unloading withdraws it.
 */
using UnityEngine;
using System;

public class SubScene_BonusPackage : SubScene
{
    public static Action<MsgBoxBonusPackage> OpenFunc { get; set; }

    public MsgBoxBonusPackage m_MsgBoxBonusPackage;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PACKAGE_BONUS; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxBonusPackage = m_MsgBoxBonusPackage;
        }

        // The opener is cleared before it runs, so it fires once per assignment and may set a new
        // one.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_MsgBoxBonusPackage);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxBonusPackage = null;
        }
    }
}
