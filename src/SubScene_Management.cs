/*
 * Management sub-scene. Loading gives all six slot buttons MenuMain's background drag panel,
 * publishes the skill popup, then creates and opens the management screen. Unloading withdraws the
 * popup and tears the screen down.
 */
using UnityEngine;

public class SubScene_Management : SubScene
{
    public ManagementMain m_ManagementMain;
    public ManagerUseSkillPopup m_ManagerUseSkillPopup;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.MANAGEMENT; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);
        if (MenuMain.instance != null)
        {
            // One lookup is shared by all six slot buttons; it is null if the background has no
            // UIDraggablePanel.
            var draggablePanel = MenuMain.instance.background.GetComponent<UIDraggablePanel>();
            m_ManagementMain.m_SponsorSlot.m_SlotBtn.draggablePanel = draggablePanel;
            m_ManagementMain.m_SubSponsorSlot.m_SlotBtn.draggablePanel = draggablePanel;
            m_ManagementMain.m_TrainerSlot.m_SlotBtn.draggablePanel = draggablePanel;
            m_ManagementMain.m_SubTrainerSlot.m_SlotBtn.draggablePanel = draggablePanel;
            m_ManagementMain.m_ScouterSlot.m_SlotBtn.draggablePanel = draggablePanel;
            m_ManagementMain.m_SubScouterSlot.m_SlotBtn.draggablePanel = draggablePanel;
            MenuMain.instance.ManagerUseSkillPopup = m_ManagerUseSkillPopup;
        }        
        // CreateInstance runs before Open, and both run even when MenuMain is absent, leaving the
        // slot buttons unchanged.
        m_ManagementMain.CreateInstance();
        m_ManagementMain.Open();
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (MenuMain.instance != null)
        {
            MenuMain.instance.ManagerUseSkillPopup = null;
        }
        // Called directly as a method, after the base unload and after the popup reference is
        // cleared.
        m_ManagementMain.OnDestroy();
    }
}
