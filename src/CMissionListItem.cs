/*
 * Displays one mission row's completion and reward state and forwards a reward request for it. A
 * status of 0 shows NotComplete; 1 shows Complete with NotReceive; 2 shows Complete with Receive;
 * values above 2 count as complete but not received. Both SetMissionListStatus overloads store the
 * ids that ReceiveBtnClick later sends; the overload without a match id stores 0.
 */
using System;
using UnityEngine;

public class CMissionListItem : MissionListItem
{
    private Int32 m_nMatchId;
    private Int32 m_nMissionId;
    private Int32 m_nMissionIndex;

    private Transform ParentComplete;
    private Transform ParentNotComplete;
    private Transform ParentReceive;
    private Transform ParentNotReceive;

    protected override void Awake()
    {
        base.Awake();

        m_transform = transform;
        ParentComplete = m_transform.Find("Complete");
        ParentNotComplete = m_transform.Find("NotComplete");
        // Receive and NotReceive are children of Complete, so they can only be visible while
        // Complete is active.
        ParentReceive = ParentComplete.Find("Receive");
        ParentNotReceive = ParentComplete.Find("NotReceive");
    }

    public Boolean IsMissionComplete(Byte Status)
    {
        if (Status > 0)
        {
            return true;
        }

        return false;
    }

    public Boolean IsMissionReceive(Byte Status)
    {
        if (Status == 2)
        {
            return true;
        }

        return false;
    }

    public void SetMissionListStatus(Int32 nMatchId, Int32 nMissionId, Byte Status, Int32 nMissionIdx)
    {
        m_nMatchId = nMatchId;
        m_nMissionId = nMissionId;
        m_nMissionIndex = nMissionIdx;

        Boolean bComplete = IsMissionComplete(Status);
        Boolean bReceive = IsMissionReceive(Status);

        ParentComplete.gameObject.SetActive(bComplete);
        ParentNotComplete.gameObject.SetActive(!bComplete);
        ParentReceive.gameObject.SetActive(bReceive);
        ParentNotReceive.gameObject.SetActive(!bReceive);
    }

    public void SetMissionListStatus(Byte Status, Int32 nMissionId, Int32 nMissionIdx)
    {
        m_nMatchId = 0;
        m_nMissionId = nMissionId;
        m_nMissionIndex = nMissionIdx;

        Boolean bComplete = IsMissionComplete(Status);
        Boolean bReceive = IsMissionReceive(Status);

        ParentComplete.gameObject.SetActive(bComplete);
        ParentNotComplete.gameObject.SetActive(!bComplete);
        ParentReceive.gameObject.SetActive(bReceive);
        ParentNotReceive.gameObject.SetActive(!bReceive);
    }

    public override void ReceiveBtnClick(GameObject SendObject)
    {
        // Sends the stored match, mission and index through the MissionRewardMsg component on this
        // same object, which must be present before a click.
        m_transform.GetComponent<MissionRewardMsg>().SendRewardMsg(m_nMatchId, m_nMissionId, m_nMissionIndex);
    }
}
