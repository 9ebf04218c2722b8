/*
 * Base component for items of a UIDraggablePanel2 list. Start looks for the panel on the parent,
 * then the grandparent, and records an edge margin from the BoxCollider size along the scroll
 * axis, or 30 without a collider. UpdateAble uses that margin to flag items outside the clip area.
 * Assigning dataObject triggers the virtual UpdateScrollItem so subclasses can redraw.
 */
using System;
using UnityEngine;
public class UIScrollListItemBase : MonoBehaviour
{
	#region Private Var
	private object m_dataObject;
	protected Transform m_transform;
	#endregion
	
	#region Propertys
	public UIDraggablePanel2 ParentPanel2{ get; set; }
	public object dataObject
	{
		get{ return m_dataObject; }
		// UpdateScrollItem runs on every assignment, even when the same object is assigned again.
		set{ m_dataObject = value; UpdateScrollItem(); }
	}		
	public bool Destroyable{ get; set; }
	public int Index{ get; set; }
	public float RevisionValue{ get; set; }
	#endregion
	
	#region Method
	protected virtual void Start()
	{
		m_transform = transform;
		
		ParentPanel2 = m_transform.parent.GetComponent<UIDraggablePanel2>();
		if(ParentPanel2 == null)
			ParentPanel2 = m_transform.parent.parent.GetComponent<UIDraggablePanel2>();
		if(ParentPanel2 == null)
			return;
		
		if(ParentPanel2.Arrangement == UIDraggablePanel2.EArrangement.Vertical)
			RevisionValue = (this.GetComponent<BoxCollider>()) ? this.GetComponent<BoxCollider>().size.y : 30f;			
		else
			RevisionValue = (this.GetComponent<BoxCollider>()) ? this.GetComponent<BoxCollider>().size.x : 30f;
	}
	
	/// <summary>
	/// Marks the item destroyable once it lies more than half the clip extent along the scroll axis
	/// plus RevisionValue from the clip centre. Vertical uses clipRange.w, horizontal clipRange.z.
	/// </summary>
	public virtual void UpdateAble()
	{
		if(ParentPanel2 == null) return;
		// m_transform is set only in Start, so UpdateAble does nothing before Start has run.
		if(m_transform == null) return;
		
		Vector3 parentCenterPos = new Vector3(this.ParentPanel2.panel.clipRange.x, this.ParentPanel2.panel.clipRange.y);
		Vector3 selfPos = m_transform.localPosition;
		
		// Example: vertical, clip centre y 0, clip height 400, RevisionValue 30. The item becomes
		// destroyable above y 230 or below y -230.
		if(this.ParentPanel2.Arrangement == UIDraggablePanel2.EArrangement.Vertical)
			if(selfPos.y > parentCenterPos.y + ParentPanel2.panel.clipRange.w * 0.5f + RevisionValue|| 
				selfPos.y < parentCenterPos.y - ParentPanel2.panel.clipRange.w * 0.5f - RevisionValue)
				Destroyable = true;
			else
				Destroyable = false;
		else if(this.ParentPanel2.Arrangement == UIDraggablePanel2.EArrangement.Horizontal)
			if(selfPos.x > parentCenterPos.x + ParentPanel2.panel.clipRange.z * 0.5f + RevisionValue|| 
				selfPos.x < parentCenterPos.x - ParentPanel2.panel.clipRange.z * 0.5f - RevisionValue)
				Destroyable = true;
			else
				Destroyable = false;
	}
	
	public virtual void UpdateScrollItem(){}
	
	#endregion
}
