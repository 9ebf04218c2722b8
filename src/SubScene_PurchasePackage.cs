/*
 * Purchase package sub-scene: loading publishes its message box to MenuMain and passes it to any
 * pending opener, and unloading withdraws it.
 */
using UnityEngine;
using System;

public class SubScene_PurchasePackage : SubScene
{
    public static Action<MsgBoxPurchasePackage> OpenFunc { get; set; }

    public MsgBoxPurchasePackage m_MsgBoxPurchasePackage;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PURCHASE_PACKAGE; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxPurchasePackage = m_MsgBoxPurchasePackage;
        }

        // The opener is cleared before it runs, so it fires once per assignment and may set a new
        // one.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_MsgBoxPurchasePackage);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MsgBoxPurchasePackage = null;
        }
    }
}
