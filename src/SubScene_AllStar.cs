/*
 * Publishes the all-star room panel to MenuMain on load and hands it to any pending opener.
 */
using UnityEngine;
using System;

public class SubScene_AllStar : SubScene
{
    public static Action<AllStarRoomPanel> OpenFunc { get; set; }

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.ALLSTAR; }
    }

    public AllStarRoomPanel m_AllStarRoomPanel;

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.AllStarRoomPanel = m_AllStarRoomPanel;
        }

        // Cleared before the call, so each assigned opener runs once.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_AllStarRoomPanel);
        }        
    }
}
