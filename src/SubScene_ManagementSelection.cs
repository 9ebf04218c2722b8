/*
 * Management selection sub-scene. It delays loading until the inventory card list exists, then
 * wires MenuMain's screen cover and background into the selection screen. It also registers the
 * screen with ManagementMain and passes it to any pending opener.
 */
using UnityEngine;
using System;

public class SubScene_ManagementSelection : SubScene
{
    public static Action<ManagementSelection> OpenFunc { get; set; }

    public ManagementSelection m_ManagementSelection;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.MANAGEMENT_SELECTION; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        // Without the card list, a request is sent and the inventory callback replays OnLoad with
        // the same argument, so base.OnLoad and all wiring below are skipped on this pass.
        if (Inventory.Instance.IsInit == false)
        {
            Inventory.Instance.OnRecvCardListFunc = () =>
            {
                OnLoad(hideSceneObj);
            };

            var reqbody = new CS_CardList();
            NetworkManager.Instance.ReqSendMsg(reqbody);

            return;
        }


        base.OnLoad(hideSceneObj);
        if (MenuMain.instance != null)
        {
            // The same screen cover object goes to both the selection screen and its card popup.
            m_ManagementSelection.m_ScreenCover= MenuMain.instance.ScreenCover;
            m_ManagementSelection.MainBackground = MenuMain.instance.background.GetComponent<MainBackground>();
            m_ManagementSelection.m_CardManagePopupUI.m_ScreenCoverObj = MenuMain.instance.ScreenCover;
        }

        if (ManagementMain.Instance != null)
        {
            ManagementMain.Instance.ManagementSelection = m_ManagementSelection;
        }

        if (OpenFunc != null)
        {
            // The opener is cleared before it runs, so it fires once per assignment.
            var popup = OpenFunc;
            OpenFunc = null;
            popup(m_ManagementSelection);
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (ManagementMain.Instance != null)
        {
            ManagementMain.Instance.ManagementSelection = null;
        }
    }
}
