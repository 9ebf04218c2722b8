/*
 * Mail sub-scene that publishes its panel to MenuMain, opens it on load, and withdraws it on
 * unload.
 */
using UnityEngine;

public class SubScene_Mail : SubScene
{
    public MailPanel m_MailPanel;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.MAIL; }
    }
    
    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MailPanel = m_MailPanel;
        }

        // Opens on every load, including reuse of a cached sub-scene.
        m_MailPanel.Open(true);
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.MailPanel = null;
        }
    }
}
