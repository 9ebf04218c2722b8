/*
 * Places one attacking user card and one target: the attacker follows "mc_bottomCard1" and the
 * target follows "mc_topCard1". SetObject must have given at least one target before FixedUpdate
 * runs.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCFightAtk1 : CBattleMCFight {
	// -------------------------------------------------------------------
	// Start関連
	public override void  OnStart ()
	{
		base.OnStart();
		m_DO_Attack		= root.getChildByName<DisplayObject>( "mc_bottomCard1" );
		m_DO_Defense1	= root.getChildByName<DisplayObject>( "mc_topCard1" );
		m_DO_Defense2	= null;
		m_DO_Defense3	= null;
		
		SetPointCallBack();
	}
	
	void FixedUpdate()
	{
		// z is the panel depth plus the side's depth offset.
		Vector3 DepthZUser	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fUserDepthZ;
		Vector3 DepthZRival	= Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * c_fRivalDepthZ;
		
		// x is SWF x plus the center and y is the negated SWF y. c_fUserDepthZ is also added here,
		// so with panel depth D the attacker ends at z = D + 10 and the target at D + 18.
		m_AtkObject.transform.localPosition						= Vector3.right * m_DO_Attack.x + Vector3.up * -m_DO_Attack.y + Vector3.right * m_fCenterPosX + Vector3.forward * c_fUserDepthZ;
		m_AtkObject.transform.localPosition						+= DepthZUser;						
		
		m_arTargetObject[ 0 ].transform.localPosition			= Vector3.right * m_DO_Defense1.x + Vector3.up * -m_DO_Defense1.y + Vector3.right * m_fCenterPosX + Vector3.forward * c_fRivalDepthZ;
		m_arTargetObject[ 0 ].transform.localPosition			+= DepthZRival;
		
	}
}
