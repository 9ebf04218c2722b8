/*
 * Sub scene that registers its transfer market panel on MenuMain while loaded and opens the panel
 * in the mode passed as sub data, or NORMAL when there is none.
 */
using UnityEngine;

public class SubScene_TransferMarket : SubScene 
{
	public TransferMarketPanel		m_TransferMarketPanel = null;

    public override eSUBSCENE eSubScne { get { return eSUBSCENE.TRANSFER_MARKET; } }

    public override void OnLoad(GameObject hideSceneObj = null) 
    { 
        base.OnLoad(hideSceneObj);
		if (MenuMain.instance != null)
		{
			MenuMain.instance.TransferMarketPanel = m_TransferMarketPanel;
		}

		// The sub data is cast to the panel's type enum and removed after use, so a later load
		// with no new data opens as NORMAL.
		object oSubData = SubSceneManager.Instance.GetSubSceneSubData(eSubScne);
		if ( oSubData != null )
		{
			m_TransferMarketPanel.Open(true,(TransferMarketPanel.eTransferMarketType)oSubData);
		}
		else
		{
			m_TransferMarketPanel.Open(true,TransferMarketPanel.eTransferMarketType.NORMAL);
		}

		SubSceneManager.Instance.RemoveSubSceneSubData(eSubScne);

    }

    public override void OnUnload() 
    { 
        base.OnUnload(); 
		if (MenuMain.instance != null)
		{
			MenuMain.instance.TransferMarketPanel = null;
		}
    }
}
