/*
 * Gacha sub-scene: loading sets the scene marker to MAIN_GACHA, and unloading resets it to MAIN
 * and asks MenuMain to restore the main menu.
 */
using UnityEngine;

public class SubScene_Gacha : SubScene
{
    public GachaScenePanel m_GachaScenePanel;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.GACHA; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);
        
        LoadSceneManager.Instance.eLoadScene = eSCENE.MAIN_GACHA;
        // Start runs only when the static GachaScenePanel.Instance is set; the check is on the
        // static instance, not on m_GachaScenePanel.
        if ( GachaScenePanel.Instance != null )
        {
            m_GachaScenePanel.Start();
        }
    }

    public override void OnUnload()
    {
        m_GachaScenePanel.OnUnload();
        base.OnUnload();

        LoadSceneManager.Instance.eLoadScene = eSCENE.MAIN;

        if (MenuMain.instance != null)
        {
            MenuMain.instance.OnComeBack();
        }
    }
}
