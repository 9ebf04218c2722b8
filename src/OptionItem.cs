/*
 * A two-state option row that shows OnObject or OffObject. SetOptionItem sets the localized title,
 * the starting state and the change callback. The click handlers act only on a real change: they
 * redraw the row and pass the new state to the callback, and clicking the current state does
 * nothing.
 */
using UnityEngine;
using System;

public class OptionItem : MonoBehaviour {

	private Transform m_transform;
	public UILabel LabelTitle;	
	public GameObject OnObject;
	public GameObject OffObject;

	bool ItemOn;
	Action<bool>	ActionChange;

	public void SetOptionItem(string strTitle, bool bOn, Action<bool> ActChange)
	{
		m_transform = gameObject.transform;
		LabelTitle.text = DBManager.Instance.GetText(strTitle);

		ItemOn = bOn;
		ActionChange = ActChange;
		UpdateOptionItem();

	}
	public void UpdateOptionItem()
	{
		OnObject.gameObject.SetActive(ItemOn);
		OffObject.gameObject.SetActive(!ItemOn);
	}
		
	private void OnClickItem()
	{
		if(ItemOn == true)
			return;

		ItemOn = true;
		UpdateOptionItem();

		if(ActionChange != null)
		{
			// The callback runs only after the visuals are updated.
			ActionChange.Invoke(ItemOn);
		}
	}
	private void OffClickItem()
	{
		if(ItemOn == false)
			return;
		
		ItemOn = false;
		UpdateOptionItem();
		
		if(ActionChange != null)
		{
			ActionChange.Invoke(ItemOn);
		}
	}

}
