/*
 * Notice box that opens the base yes/no box with no action or button texts, then shows or hides a
 * top icon.
 */
using UnityEngine;

public class MsgBoxVipStoreNotice : MsgBoxYNBehaviour
{
	public GameObject m_TopIconObj;

	public void Open(string title_id = null, string desc_id = null, bool bShowTopIcon = false)
	{
		this.Open(null, title_id, desc_id, null, null, false);
		this.m_TopIconObj.SetActive(bShowTopIcon);
	}
}
