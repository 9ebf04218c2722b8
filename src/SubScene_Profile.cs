/*
 * Profile sub-scene: loading publishes the profile popup to MenuMain and passes it to any pending
 * opener, and unloading withdraws it.
 */
using UnityEngine;
using System;


public class SubScene_Profile : SubScene
{
    public static Action<ProfileInfoPopup> OpenFunc { get; set; }

    public ProfileInfoPopup m_ProfileInfoPopup;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PROFILE; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.ProfileInfoPopup = m_ProfileInfoPopup;
        }

        // Cleared before the call, so each assigned opener runs once and may set another.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_ProfileInfoPopup);
        }        
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.ProfileInfoPopup = null;
        }
    }
}
