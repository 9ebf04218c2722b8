/*
 * Refreshes one scroll-list row from its data object, which is either a boxed BasicChainMission or
 * an SMissionItemListData. It forwards the fields to the CMissionListItem on the same object.
 */
using System;
using UnityEngine;

public class UIScrollListMissionItem : UIScrollListItemBase {

    public override void UpdateScrollItem()
    {
        // The nullable cast yields null for any other object rather than throwing.
        BasicChainMission? data = dataObject as BasicChainMission?;
        if(data != null)
        {
            BasicChainMission m = (BasicChainMission)data;

            CMission mData = DBManager.Instance.GetCMission(m.mission_id);
            // A chain mission whose id is not in the database leaves the row unchanged. Only the
            // first target, reward and title slot are shown.
            if (mData != null)
            {
                int val = m.val;
                GetComponent<CMissionListItem>().SetCMissionInfo(mData.cmission_type1, mData.cmission_target1, mData.cmission_reword1, mData.cmission_rewordrate1, val, m.status, mData.cmission_na_id1_Symbol);
                GetComponent<CMissionListItem>().SetMissionListStatus(m.status, mData.cmission_id, Index);
            }
        }
        
        // Both checks always run. A data object that matches neither type leaves the row as it
        // was.
        SMissionItemListData sdata = dataObject as SMissionItemListData;
        if(sdata != null)
        {
            GetComponent<CMissionListItem>().SetSMissonInfo(sdata.type, sdata.target, sdata.rewardtype, sdata.rewardrate, 
                                                            sdata.value, sdata.mission_id, sdata.index, sdata.status);
            GetComponent<CMissionListItem>().SetMissionListStatus(sdata.status, sdata.mission_id, (int)sdata.index);
        }
	}
}
