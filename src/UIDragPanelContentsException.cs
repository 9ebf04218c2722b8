/*
 * Each frame, turns the objects in SwichObjectList on or off depending on whether this object lies
 * inside the draggable panel's clip area along the scroll axis. That area is widened by half the
 * collider's size on the same axis. Start picks the axis once from the panel's scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDragPanelContentsException : MonoBehaviour
{
	private Transform m_transform;
	
	public UIDraggablePanel draggablePanel;
	public BoxCollider m_collider;
	
	public List<GameObject> SwichObjectList = new List<GameObject>();

	private float CheckSize;

	private UIDraggablePanel2.EArrangement eArrangement;

	// Use this for initialization
	void Start ()
	{
		// Arrangement is found from the panel, whether assigned or looked up here.
		if ( draggablePanel == null )
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>( gameObject );
		}
		// If neither scale component is positive, eArrangement keeps its default value.
		if ( draggablePanel.scale.x > 0 ) // Horizontal
			eArrangement = UIDraggablePanel2.EArrangement.Horizontal;
		else if ( draggablePanel.scale.y > 0 ) // Vertical
			eArrangement = UIDraggablePanel2.EArrangement.Vertical;

		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is switched until Start has cached the transform, and never if no collider is
		// assigned.
		if ( draggablePanel == null || m_transform == null || m_collider == null )
			return;

		Vector3 PanelPos = new Vector3(draggablePanel.panel.clipRange.x, draggablePanel.panel.clipRange.y);
		Vector3 ObjectPos = m_transform.localPosition;

		if ( eArrangement == UIDraggablePanel2.EArrangement.Vertical )
		{
			CheckSize = m_collider.size.y * 0.5f;
			// Example: with clip centre y 0, clip height w 400 and collider height 100, the
			// objects stay active for local y from -250 to 250.
			if ( ObjectPos.y > PanelPos.y + draggablePanel.panel.clipRange.w * 0.5f + CheckSize
			    || ObjectPos.y < PanelPos.y + -(draggablePanel.panel.clipRange.w * 0.5f) - CheckSize )
		    {
				SetSwitchObjectList(false);
			}
			else
			{
				SetSwitchObjectList(true);
			}
		}
		else if ( eArrangement == UIDraggablePanel2.EArrangement.Horizontal )
		{
			CheckSize = m_collider.size.x * 0.5f;
			// The horizontal check uses clipRange.z, the clip width.
			if ( ObjectPos.x > PanelPos.x + draggablePanel.panel.clipRange.z * 0.5f + CheckSize
			    || ObjectPos.x < PanelPos.x + -(draggablePanel.panel.clipRange.z * 0.5f) - CheckSize )
		    {
				SetSwitchObjectList(false);
			}
			else
			{
				SetSwitchObjectList(true);
			}
		}
	}

	/// <summary>
	/// Every listed object gets the same state on every frame, even when nothing has changed.
	/// </summary>
	void SetSwitchObjectList(bool bActive)
	{
		foreach( GameObject obj in SwichObjectList )
		{
			obj.SetActive(bActive);
		}
	}
}
