/*
 * Shows the chat notices in a popup. Open(true) reads the notice strings from ChatNetworkManager,
 * drops blank ones, adds one line prefab per remaining notice under the table, then repositions
 * it. Open(false) hides it, and OnDisable destroys the generated lines.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 채팅 팝업
/// </summary>
public class ChatNoticePopup : MonoBehaviour
{
	public GameObject m_BackCover;

	public UITable m_Contents;

	//공지사항 한줄 프리팹
	public GameObject m_LinePrefab;

	/// <summary>
	/// Open(true) only adds lines, so lines from the previous opening are removed here, including
	/// inactive ones.
	/// </summary>
	private void OnDisable()
	{
		ChatNoticeLine[] componentsInChildren = m_Contents.GetComponentsInChildren<ChatNoticeLine>(true);
		foreach (ChatNoticeLine obj in componentsInChildren)
		{
			DestroyImmediate(obj.gameObject);
		}
	}

	/// <summary>
	/// 오픈시 공지사항 표시
	/// </summary>
	/// <param name="flag"></param>
	/// <param name="msg"></param>
	public void Open(bool flag, ChatMessage msg = null)
	{
		if (flag)
		{
			m_BackCover.SetActive(true);
			gameObject.SetActive(true);

			List<string> collection = SingletonBehaviour<ChatNetworkManager>.Instance.Notice;
			int index = 0;
			List<string> filterdList = new List<string>();

			foreach (string notice in collection)
			{
				// Notices that are only whitespace are skipped, but kept notices are stored
				// untrimmed.
				if (string.IsNullOrEmpty(notice.Trim()))
					continue;

				filterdList.Add(notice);
			}

			foreach (string notice in filterdList)
			{
				GameObject obj = CreateNewItem(index++);
				// index is incremented before the comparison, so the flag is true only for the
				// last line: with 3 notices it is true when index reaches 3.
				obj.GetComponent<ChatNoticeLine>().SetData(notice, index == filterdList.Count);
			}

			m_Contents.Reposition();
		}
		else
		{
			m_BackCover.SetActive(false);
			gameObject.SetActive(false);
		}
	}

	private GameObject CreateNewItem(int index)
	{
		GameObject newItem = Instantiate(m_LinePrefab) as GameObject;
		newItem.transform.parent = m_Contents.transform;
		newItem.transform.localPosition = Vector3.zero;
		newItem.transform.localScale = Vector3.one;
		// Four-digit zero padding ("0000", "0001") keeps name order equal to creation order.
		newItem.name = string.Format("{0:d4}", index);

		return newItem;
	}

	/// <summary>
	/// 창닫기
	/// </summary>
	private void OnClickCloseBtn()
	{
		this.Open(false);
	}
}
