/*
 * Collection sub-scene that publishes its panel to MenuMain, opens it on load, and withdraws it on
 * unload.
 */
using UnityEngine;

public class SubScene_Collection : SubScene
{
    public CollectionPanel m_CollectionPanel;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.COLLECTION; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        if (MenuMain.instance != null)
        {
            MenuMain.instance.CollectionPanel = m_CollectionPanel;
        }

        // Runs on every load, including reuse of a cached sub-scene.
        m_CollectionPanel.Open(true, false);
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.CollectionPanel = null;
        }
    }
}
