/*
 * Places a rival's attack on one user card. The attacker follows "mc_topCard1" and the defender
 * follows "mc_bottomCard1", the reverse of the Atk classes.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCFightDef1 : CBattleMCFight {
	// -------------------------------------------------------------------
	// Start関連
	public override void  OnStart ()
	{
		base.OnStart();
		m_DO_Attack		= root.getChildByName<DisplayObject>( "mc_topCard1" );
		m_DO_Defense1	= root.getChildByName<DisplayObject>( "mc_bottomCard1" );
		m_DO_Defense2	= null;
		m_DO_Defense3	= null;
		
		SetPointCallBack();
	}
	
	void FixedUpdate()
	{
		// The depths are swapped as well: DepthZUser holds c_fRivalDepthZ for the attacker, and
		// the defender gets c_fUserDepthZ.
		Vector3 DepthZUser	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fRivalDepthZ;
		Vector3 DepthZRival	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fUserDepthZ;
		
		m_AtkObject.transform.localPosition						= Vector3.right * m_DO_Attack.x + Vector3.up * -m_DO_Attack.y + Vector3.right * m_fCenterPosX;
		m_AtkObject.transform.localPosition						+= DepthZUser;						
		
		m_arTargetObject[ 0 ].transform.localPosition			= Vector3.right * m_DO_Defense1.x + Vector3.up * -m_DO_Defense1.y + Vector3.right * m_fCenterPosX;
		m_arTargetObject[ 0 ].transform.localPosition			+= DepthZRival;
	}
}
