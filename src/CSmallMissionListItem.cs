/*
 * MissionListItem subclass; Awake only calls the base, and SetItemInfo is empty.
 */
using UnityEngine;

public class CSmallMissionListItem : MissionListItem
{
    protected override void Awake()
    {
        base.Awake();
    }

    public void SetItemInfo()
    {
    }
}
