/*
 * PVP sub-scene that forwards league and arena updates to PVPLeagueInfo. Its popup methods queue a
 * popup there and then ask CPVPPopListManager to process the next one.
 */
using UnityEngine;
using System;

public class SubScene_PVP : SubScene
{
    public Transform ParentTitleBar;
    public GameListLEAGUEInfo PVPLeagueInfo;

    public static Action<MsgBoxPurchasePackage> OpenFunc { get; set; }

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.PVP; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);
    }

    public void SetPVPLeagueInfoScene(MonoBehaviour _ParentMono)
    {
        PVPLeagueInfo.SetPVPLeagueInfoScene(_ParentMono);
    }

    public void SetShowLeagueRewardPopup()
    {
        // In both popup methods the popup is added before ProcNextPopup is called.
        PVPLeagueInfo.AddLeagueRewardPopup();
        CPVPPopListManager.Instance.ProcNextPopup();
    }


    public void SetShowAwayWinPopup()
    {
        PVPLeagueInfo.AddAwayWinPopup();
        CPVPPopListManager.Instance.ProcNextPopup();
    }

    public void UpdatePVPLeagueInfo()
    {
        PVPLeagueInfo.UpdatePVPLeagueInfo();
    }

    public void UpdatePVPArenaInfo()
    {
        PVPLeagueInfo.UpdatePVPArenaInfo();
    }
}
