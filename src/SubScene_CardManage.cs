/*
 * Card management sub-scene: loading sets the current scene marker to MAIN_CARDMANAGE, and
 * unloading resets it to MAIN and then asks MenuMain to restore the main menu.
 */
using UnityEngine;

public class SubScene_CardManage : SubScene
{
    public CardManageMain m_CardManageMain;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.CARDMANAGE; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

        LoadSceneManager.Instance.eLoadScene = eSCENE.MAIN_CARDMANAGE;
        if (m_CardManageMain.IsStarted == true)
        {
            m_CardManageMain.Start();
        }
    }

    public override void OnUnload()
    {
        // The card screen unloads before the base class does, and the marker is reset before
        // OnComeBack runs.
        m_CardManageMain.OnUnload();
        base.OnUnload();
        LoadSceneManager.Instance.eLoadScene = eSCENE.MAIN;

        if (MenuMain.instance != null)
        {
            MenuMain.instance.OnComeBack();
        }
    }

    public void SetPVPTeamFormatiton() //< 특정포메이션만활성화 임시하드코딩
    {
        m_CardManageMain.m_FormationTap.GetComponent<FormationTap>().SetShowTeamformation(5);
    }
}
