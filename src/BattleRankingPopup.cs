/*
 * At Awake, sets the child BtnClose button's message to CloseBtnClick, which deactivates this
 * popup.
 */
using UnityEngine;

public class BattleRankingPopup : MonoBehaviour
{
	private Transform m_transform;

	void Awake() 
	{
		m_transform = transform;

		UIButtonMessage CloseBtnMessage = m_transform.Find("BtnClose").GetComponent<UIButtonMessage>();
		CloseBtnMessage.functionName = "CloseBtnClick";
	}

	void CloseBtnClick()
	{
		m_transform.gameObject.SetActive(false);
	}
}
