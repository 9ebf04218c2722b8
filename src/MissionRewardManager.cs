/*
 * Queues achievement and chain-mission completions and shows them one popup at a time.
 * ShowMissionRewardPopup takes the first queued entry and picks a prefab by whether
 * CharChainMissionInfo is set. It places the popup under the first active UIAnchor and passes
 * itself as the popup's callback, so the next entry can follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued completion. A non-null CharChainMissionInfo marks it as a chain-mission popup.
/// </summary>
public class AchievementClear
{
	public int MissionId;
	public int MissionIndex;
	public byte Evolution;

	public CnMissionInfo CharChainMissionInfo;
	public bool bCharChainFullCompleted;
}

public class MissionRewardManager : Singleton<MissionRewardManager>
{
	public bool Alive = false;

	public List<AchievementClear> MissionIdList = new List<AchievementClear>();

	public void ShowMissionRewardPopup()
	{
		if (MissionIdList.Count == 0)
			return;

		// While a tutorial instance exists the queue is left untouched, so entries wait for a
		// later call.
		if (TutorialManager.CreateInstance)
			return;

		AchievementClear achieveClear = MissionIdList[0];
		if (achieveClear.CharChainMissionInfo == null) {
			var obj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Main/AchievementPopup")) as GameObject;
			AttachNGUIAnchor(obj);
			obj.GetComponent<AchievementPopup>().SetAchievementPopup(
				achieveClear.MissionId, achieveClear.MissionIndex, achieveClear.Evolution, achieveClear.bCharChainFullCompleted, ShowMissionRewardPopup);
		}
		else {
			var obj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/CharChainAchievementPopup")) as GameObject;
			AttachNGUIAnchor(obj);
			obj.GetComponent<CharChainAchievementPopup>().Open(achieveClear.MissionId, achieveClear.CharChainMissionInfo, ShowMissionRewardPopup);
		}
		// The entry is removed only after its popup has been built.
		MissionIdList.RemoveAt(0);
	}

	private void AttachNGUIAnchor(GameObject AttachObject)
	{
		UIAnchor[] anims = NGUITools.FindActive<UIAnchor>();
		if (anims.Length > 0)
		{
			AttachObject.transform.parent = anims[0].transform;
			// A local z of -200 puts the popup in front of the anchor. If no UIAnchor is active,
			// the popup keeps its prefab transform and has no parent.
			AttachObject.transform.localPosition = UnityEngine.Vector3.back * 200.0f;
			AttachObject.transform.localScale = UnityEngine.Vector3.one;
		}
	}
}
