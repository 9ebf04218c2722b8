/*
 * Friend list sub-scene: loading publishes the panel to MenuMain and passes it to any pending
 * opener, and unloading withdraws it.
 */
using UnityEngine;
using System;

public class SubScene_Friend : SubScene
{
    public static Action<FriendListPanel> OpenFunc { get; set; }

    public FriendListPanel m_FriendListPanel;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.FRIEND; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.FriendListPanel = m_FriendListPanel;
        }

        // Cleared before the call, so each assigned opener runs once and may set another.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_FriendListPanel);
        }        
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.FriendListPanel = null;
        }
    }
}
