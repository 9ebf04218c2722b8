/*
 * Sponsor mission sub-scene that publishes its UI to MenuMain, shows it on load, and withdraws it
 * on unload.
 */
using UnityEngine;

public class SubScene_Sponsor : SubScene
{
    public SponsorMissionUI m_SponsorMissionUI;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.SPONSOR; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.SponsorMissionObjectUI = m_SponsorMissionUI;
        }

        // Shown on every load, including reuse of a cached sub-scene.
        m_SponsorMissionUI.Show(true);
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.SponsorMissionObjectUI = null;
        }
    }
}
