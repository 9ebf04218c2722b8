/*
 * Sub scene that registers its VIP store message box on MenuMain while loaded, clears it on
 * unload, and opens the box on every load.
 */
using UnityEngine;

public class SubScene_VipStore : SubScene 
{
	public MsgBoxVipStore		m_MsgBoxVipStore = null;

    public override eSUBSCENE eSubScne { get { return eSUBSCENE.VIP_STORE; } }

    public override void OnLoad(GameObject hideSceneObj = null) 
    { 
        base.OnLoad(hideSceneObj);
		if (MenuMain.instance != null)
		{
			MenuMain.instance.MsgBoxVipStore = m_MsgBoxVipStore;
		}
		m_MsgBoxVipStore.Open();
    }

    public override void OnUnload() 
    { 
        base.OnUnload(); 
		if (MenuMain.instance != null)
		{
			MenuMain.instance.MsgBoxVipStore = null;
		}
    }
}
