/*
 * Fills the scroll panel with the sponsor manager's chain missions in display order. Each row gets
 * a reward message component, and the list is cleared when this object is disabled.
 */
using UnityEngine;

public class CMissionItemList : MissionItemList {

	void OnDisable()
	{
		ClearMissionItemList();
	}

	public override int CreateMissionList(int SelectId)
	{
		base.CreateMissionList(SelectId);
		// Momentum and position are reset before rows are added, so a rebuilt list starts at the
		// top without drifting.
		ItemListPanel.currentMomentum = Vector3.zero;
		ItemListPanel.ResetPositionOrigin();
		Singleton<SponsorManager>.Instance.CMissionList.Sort(SortChainMissionList);
		// The result is 1 if any mission has status 1, and 0 otherwise, including when the list is
		// empty.
		int bResult = 0;
		for(int i = 0; i < Singleton<SponsorManager>.Instance.CMissionList.Count; i++)
		{
			if(Singleton<SponsorManager>.Instance.CMissionList[i].status == 1)
				bResult = 1;
			ItemListPanel.AddDataObject(Singleton<SponsorManager>.Instance.CMissionList[i]);			
		}
		// The attach callback runs for each row object the panel creates.
		ItemListPanel.Init(null, AttachRewardMsgChain);
		StartCoroutine(RefreshPanelPosition());
		return bResult;
	}

	void AttachRewardMsgChain(GameObject CMissionItemObject)
	{
		CMissionItemObject.AddComponent("MissionRewardMsgChain");
	}

	/// <summary>
	/// Missions with status 1 come first, status 2 go last, and ties are broken by ascending id.
	/// For example, ids 5 (status 2), 3 (status 0) and 7 (status 1) sort as 7, 3, 5.
	/// </summary>
	int SortChainMissionList(BasicChainMission A, BasicChainMission B)
		{
			//1. 진행결과가 1인 미션,  제일 위로
			if(A.status == 1 && B.status == 1)
			{
				return SortChainMissionListById(A, B);
			}
			else if(A.status == 1)
			{
				return -1;
			}
			else if(B.status == 1)
			{
				return 1;
			}
			
			//2. 진행결과가 2, 제일 아래로
			if(A.status == 2 && B.status == 2)
			{
				return SortChainMissionListById(A, B);
			}
			else if(A.status == 2)
			{
				return 1;
			}
			else if(B.status == 2)
			{
				return -1;
			}
			
			return SortChainMissionListById(A, B);
		}
		
		int SortChainMissionListById(BasicChainMission A, BasicChainMission B)
		{
			// 3. 나머지는 미션 ID의 오름차순
			if(A.mission_id == B.mission_id)
				return 0;
			else if (A.mission_id < B.mission_id)
			   return -1;
			else if (B.mission_id < A.mission_id)
			   return 1;
			else
			   return 0;
		}
}
