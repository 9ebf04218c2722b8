/*
 * Team preview sub-scene. With MenuMain present, loading publishes the formation view and black
 * panel to MenuMain, gives the view the screen cover, and pulls the sub-scene toward the camera.
 * It then passes the view to any pending opener, and unloading clears both MenuMain references.
 */
using UnityEngine;
using System;

public class SubScene_TeamPreview : SubScene
{
    public static Action<MainBattleTeamFormationView> OpenFunc { get; set; }

    public MainBattleTeamFormationView m_TeamFormationView;
    public GameObject m_BlackPanel;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.TEAM_PREVIEW; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.teamformationView = m_TeamFormationView;
            MenuMain.instance.HideBlackPanel = m_BlackPanel;
            m_TeamFormationView.m_ScreenCover = MenuMain.instance.ScreenCover;

            // The offset is added, not assigned, so each load with MenuMain present moves the
            // sub-scene another three units along Vector3.back.
            transform.localPosition += Vector3.back * 3;
        }

        // Cleared before the call, so each assigned opener runs once.
        if (OpenFunc != null)
        {
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_TeamFormationView);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();

        if (MenuMain.instance != null)
        {
            MenuMain.instance.teamformationView = null;
            // Unloading leaves the screen cover assignment and the shifted position as they are.
            MenuMain.instance.HideBlackPanel = null;
        }
    }
}
