/*
 * Builds the sponsor mission list for one mission id. It checks that the mission exists in both
 * the database and the sponsor manager, then turns each non-empty slot into an
 * SMissionItemListData row that joins static targets and rewards with live progress and status. It
 * sorts those rows and feeds them to ItemListPanel. The return value is 1 when any slot has status
 * 1, and the list is cleared whenever the component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SMissionItemList : MissionItemList
{
	private const float c_fSmallScale = 0.7f;

	private void OnDisable()
	{
		ClearMissionItemList();
	}

	/// <summary>
	/// Every early exit also returns 0, the same value as a valid mission with no slot at status 1.
	/// </summary>
	public override int CreateMissionList(int SelectId)
	{
		base.CreateMissionList(SelectId);
		Mission sMission = SingletonBehaviour<DBManager>.Instance.GetSMission(SelectId);
		if (sMission == null)
		{
			return 0;
		}
		SMission sMission2 = sMission as SMission;
		BasicSponsorMission? sMission3 = Singleton<SponsorManager>.Instance.GetSMission(SelectId);
		if (!sMission3.HasValue)
		{
			return 0;
		}
		BasicSponsorMission value = sMission3.Value;
		if (!IsValidMission(SelectId))
		{
			return 0;
		}
		// Drops leftover scroll momentum and puts the panel back at its origin before the new rows
		// are added.
		ItemListPanel.currentMomentum = Vector3.zero;
		ItemListPanel.ResetPositionOrigin();
		List<SMissionItemListData> list = new List<SMissionItemListData>();
		int result = 0;
		// Slot i indexes every parallel array, including value.val and value.status, so each must
		// be at least as long as arMissionType.
		for (int i = 0; i < sMission2.arMissionType.Length; i++)
		{
			if (sMission2.arMissionType[i] != eMissionType.NONE)
			{
				if (value.status[i] == 1)
				{
					result = 1;
				}
				SMissionItemListData sMissionItemListData = new SMissionItemListData();
				sMissionItemListData.mission_id = sMission2.mission_id;
				sMissionItemListData.type = sMission2.arMissionType[i];
				sMissionItemListData.target = sMission2.arMissionTarget[i];
				sMissionItemListData.rewardtype = sMission2.arMissionRewardType[i];
				sMissionItemListData.rewardrate = sMission2.arMissionRewardRate[i];
				sMissionItemListData.value = value.val[i];
				sMissionItemListData.status = value.status[i];
				sMissionItemListData.index = (byte)i;
				list.Add(sMissionItemListData);
			}
		}
		list.Sort(SortSponsorMissionList);
		foreach (SMissionItemListData item in list)
		{
			ItemListPanel.AddDataObject(item);
		}
		list.Clear();
		// AttachRewardMsgChain is the per-item callback, so each created row object gets a
		// MissionRewardMsgSponsor component.
		ItemListPanel.Init(null, AttachRewardMsgChain);
		StartCoroutine(RefreshPanelPosition());
		return result;
	}

	private void AttachRewardMsgChain(GameObject SMissionItemObject)
	{
		SMissionItemObject.AddComponent("MissionRewardMsgSponsor");
	}

	/// <summary>
	/// Puts status 1 first, status 2 last and any other status in between, breaking ties by slot
	/// index; for example, statuses 0,2,1 at slots 0,1,2 sort to slots 2,0,1.
	/// </summary>
	private int SortSponsorMissionList(SMissionItemListData A, SMissionItemListData B)
	{
		if (A.status == 1 && B.status == 1)
		{
			return SortSponsorMissionListById(A, B);
		}
		if (A.status == 1)
		{
			return -1;
		}
		if (B.status == 1)
		{
			return 1;
		}
		if (A.status == 2 && B.status == 2)
		{
			return SortSponsorMissionListById(A, B);
		}
		if (A.status == 2)
		{
			return 1;
		}
		if (B.status == 2)
		{
			return -1;
		}
		return SortSponsorMissionListById(A, B);
	}

	private int SortSponsorMissionListById(SMissionItemListData A, SMissionItemListData B)
	{
		if (A.index == B.index)
		{
			return 0;
		}
		if (A.index < B.index)
		{
			return -1;
		}
		if (B.index < A.index)
		{
			return 1;
		}
		return 0;
	}
}
