/*
 * Base component for a draggable mission list panel. Subclasses override CreateMissionList and run
 * RefreshPanelPosition as a coroutine. IsValidMission requires the mission to exist both in the DB
 * and in SponsorManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionItemList : MonoBehaviour
{
	protected const float c_fRefreshTime = 0.02f;	// 패널의 위치 초기화시 갱신 딜레이

	protected Transform m_transform = null;
	public UIDraggablePanel2 ItemListPanel;

	void Awake()
	{
		m_transform = transform;
	}

	public virtual int CreateMissionList(int SelectId)
	{
		ClearMissionItemList();

		return 0;
	}

	protected void ClearMissionItemList()
	{
		ItemListPanel.OnDestroy();
	}

	protected bool IsValidMission(int nMissionId) 
	{
		SMission BasicInfo = SingletonBehaviour<DBManager>.Instance.GetSMission(nMissionId);
		if (BasicInfo == null)
			return false;

		if (Singleton<SponsorManager>.Instance.GetSMission(nMissionId) == null)
			return false;

		return true;
	}

	/// <summary>
	/// Waits one frame before the reset, then stops momentum and sets the drag amount to zero
	/// twice, once with each flag value.
	/// </summary>
	protected IEnumerator RefreshPanelPosition()
	{
		yield return null;
		ItemListPanel.currentMomentum = Vector3.zero;
		ItemListPanel.ResetPositionOrigin();
		
		ItemListPanel.SetDragAmount(0.0f, 0.0f, false);
		ItemListPanel.SetDragAmount(0.0f, 0.0f, true);
	}
}
