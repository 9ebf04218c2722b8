/*
 * Base for fight clips that move card GameObjects to follow SWF display objects. SetObject stores
 * the attacking card, up to three targets and the attacker's current x as a center offset.
 * Subclasses look up their display objects by name in OnStart and set positions in FixedUpdate.
 * HidePoint, EndPoint and WhiteFlash act on the attacker and each non-null target, and
 * SetCheckPointCallBack binds a caller's function to the "White_P1" frame.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCFight : BasePumpkinBehaviour {
	
	/// <summary>
	/// Depth offsets added to the panel depth: 5 for the user's cards and 9 for the rival's.
	/// </summary>
	public const float c_fUserDepthZ = 5;
	public const float c_fRivalDepthZ = 9;
	
	protected pumpkin.display.DisplayObject	m_DO_Attack;
	protected pumpkin.display.DisplayObject	m_DO_Defense1;
	protected pumpkin.display.DisplayObject	m_DO_Defense2;
	protected pumpkin.display.DisplayObject	m_DO_Defense3;
	
	protected GameObject	m_AtkObject;
	/// <summary>
	/// Captured in SetObject before any FixedUpdate moves the attacker, then added to every SWF x.
	/// </summary>
	public float	m_fCenterPosX;
	protected GameObject[]	m_arTargetObject = new GameObject[3];
	
	public override void  OnStart ()
	{
		base.OnStart();
		root.addFrameScript("snd_match_breakthrough",PlaySound);
	}

	protected void SetPointCallBack()
	{
	}
	
	/// <summary>
	/// Fills the three slots in order and sets unused slots to null; with two targets, slot 2 is
	/// null, and targets past the third are ignored.
	/// </summary>
	public void SetObject( GameObject AtkObject, List< GameObject> TargetList)
	{
		m_AtkObject = AtkObject;
		m_fCenterPosX = m_AtkObject.transform.localPosition.x;
		for( int i = 0 ; i < m_arTargetObject.Length; i++ )
		{
			if( i < TargetList.Count )
			{
				m_arTargetObject[i] = TargetList[i];
			}
			else
			{
				m_arTargetObject[i] = null;
			}
		}
	}
	
	public void SetCheckPointCallBack( pumpkin.swf.MovieClipPlayer.FrameCallback CheckFunc )
	{
		root.addFrameScript("White_P1",CheckFunc);
	}
	
	/// <summary>
	/// Skips null slots, so fewer than three targets is fine here.
	/// </summary>
	protected virtual void HidePoint(CEvent e)
	{
		if( m_AtkObject != null )
		{
			m_AtkObject.SetActive(false);
		}
		for( int i = 0 ; i < m_arTargetObject.Length; i++ )
		{
			if( m_arTargetObject[i] != null )
			{
				m_arTargetObject[i].SetActive(false);
			}
		}
	}
	
	protected virtual void EndPoint(CEvent e)
	{
		if( m_AtkObject != null )
		{
			m_AtkObject.SetActive(true);
		}
		for( int i = 0 ; i < m_arTargetObject.Length; i++ )
		{
			if( m_arTargetObject[i] != null )
			{
				m_arTargetObject[i].SetActive(true);
			}
		}
	}
	
	public virtual void WhiteFlash(CEvent e)
	{
		if( m_AtkObject != null )
		{
			m_AtkObject.GetComponent<BattleCard>().SetFightWhiteFlash();
		}
		
		for( int i = 0 ; i < m_arTargetObject.Length; i++ )
		{
			if( m_arTargetObject[i] != null )
			{
				m_arTargetObject[i].GetComponent<BattleCard>().SetFightWhiteFlash();
			}
		}
	}
	
	public virtual void PlaySound(CEvent e)
	{
		CSoundManager.Instance.PlaySound("snd_match_breakthrough");
	}
}
