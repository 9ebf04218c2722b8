/*
 * Wraps the one-year package message box as a sub-scene: loading publishes the box to MenuMain and
 * runs any pending one-shot opener, and unloading withdraws the box.
 */
using UnityEngine;
using System;

public class SubScene_1YearPackage : SubScene
{
    public static Action<MsgBox1YearPackage> OpenFunc { get; set; }

    public MsgBox1YearPackage m_MsgBox1YearPackage;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PACKAGE_1YEAR; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBox1YearPackage = m_MsgBox1YearPackage;
        }

        // The opener is cleared before it runs, so it fires once per assignment and may safely set
        // a new opener.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_MsgBox1YearPackage);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBox1YearPackage = null;
        }
    }
}
