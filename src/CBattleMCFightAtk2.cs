/*
 * Places one attacking user card and two targets, which follow "mc_topCard1" and "mc_topCard2".
 * SetObject must have filled both target slots, or FixedUpdate dereferences a null slot.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCFightAtk2 : CBattleMCFight {
	// -------------------------------------------------------------------
	// Start関連
	public override void  OnStart ()
	{
		base.OnStart();
		m_DO_Attack		= root.getChildByName<DisplayObject>( "mc_bottomCard1" );
		m_DO_Defense1	= root.getChildByName<DisplayObject>( "mc_topCard1" );
		m_DO_Defense2	= root.getChildByName<DisplayObject>( "mc_topCard2" );
		m_DO_Defense3	= null;

		SetPointCallBack();
	}
	
	void FixedUpdate()
	{
		Vector3 DepthZUser	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fUserDepthZ;
		Vector3 DepthZRival	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fRivalDepthZ;
		
		// For example, with SWF position (40, 120), center 2 and panel depth D, the card goes to
		// (42, -120, D + 5); targets use D + 9.
		m_AtkObject.transform.localPosition						= Vector3.right * m_DO_Attack.x + Vector3.up * -m_DO_Attack.y + Vector3.right * m_fCenterPosX;
		m_AtkObject.transform.localPosition						+= DepthZUser;
		
		m_arTargetObject[ 0 ].transform.localPosition			= Vector3.right * m_DO_Defense1.x + Vector3.up * -m_DO_Defense1.y + Vector3.right * m_fCenterPosX;
		m_arTargetObject[ 0 ].transform.localPosition			+= DepthZRival;
		
		m_arTargetObject[ 1 ].transform.localPosition			= Vector3.right * m_DO_Defense2.x + Vector3.up * -m_DO_Defense2.y + Vector3.right * m_fCenterPosX;
		m_arTargetObject[ 1 ].transform.localPosition			+= DepthZRival;
	}
}
