/*
 * Popup listing a match's three missions with their progress and reward state, plus buttons to
 * take all rewards, replay the match or close. SetMissionListPopup reads the match state from
 * MatchManager and the mission definition from DBManager, fills the three rows, and hides the
 * popup if either is missing. RefreshMission reruns it and keeps the list item from the earlier
 * call. While enabled the popup is registered with AppBackButtonManager, so the back button closes
 * it the same way the close button does.
 */
using System;
using UnityEngine;

public class CMissionListPopup : MonoBehaviour
{
    private Transform m_transform;

    private Int32 m_nMatchId;
    private MenuMatchListItem m_MatchListItem;

    /// <summary>
    /// Exactly three rows, matched to the record's three mission column sets and to indexes 0 to 2
    /// of the match's Value and MissionStatus arrays.
    /// </summary>
    public CMissionListItem[] arMission = new CMissionListItem[3];

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void Awake()
    {
        m_transform = transform;
        UILabel LabelMission = m_transform.Find("LabelTitle").GetComponent<UILabel>();
        LabelMission.text = SingletonBehaviour<DBManager>.Instance.GetText("ms_ui_mission");
        UILabel AllReceivTitle = m_transform.Find("BtnAllReceive").Find("Label").GetComponent<UILabel>();
        AllReceivTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("ms_ui_takeall");
        UILabel LabelBtn = m_transform.Find("BtnContinue").Find("Label").GetComponent<UILabel>();
        LabelBtn.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_continue");
    }

    public void SetMissionListPopup(Int32 nMatchId, MenuMatchListItem Item)
    {
        // A null item keeps the one from an earlier call, which is how RefreshMission reuses it;
        // ContinueBtnClick needs one to have been set.
        if (Item != null)
        {
            m_MatchListItem = Item;
        }
        BasicMatch? basicMatch = Singleton<MatchManager>.Instance.GetMatchInfo(nMatchId);
        if (basicMatch == null)
        {
            gameObject.SetActive(false);
            return;
        }

        BasicMatch matchData = (BasicMatch)basicMatch;

        Mission mission = SingletonBehaviour<DBManager>.Instance.GetMission(nMatchId);
        if (mission == null)
        {
            gameObject.SetActive(false);
            return;
        }
        m_nMatchId = nMatchId;
        arMission[0].SetMissonInfo(mission.mission_type1, mission.mission_target1, mission.mission_reword1, mission.mission_rewordrate1, matchData.sMission.Value[0], matchData.sMission.MissionStatus[0]);
        arMission[1].SetMissonInfo(mission.mission_type2, mission.mission_target2, mission.mission_reword2, mission.mission_rewordrate2, matchData.sMission.Value[1], matchData.sMission.MissionStatus[1]);
        arMission[2].SetMissonInfo(mission.mission_type3, mission.mission_target3, mission.mission_reword3, mission.mission_rewordrate3, matchData.sMission.Value[2], matchData.sMission.MissionStatus[2]);

        arMission[0].SetMissionListStatus(matchData.MatchId, matchData.sMission.MissionId, matchData.sMission.MissionStatus[0], 0);
        arMission[1].SetMissionListStatus(matchData.MatchId, matchData.sMission.MissionId, matchData.sMission.MissionStatus[1], 1);
        arMission[2].SetMissionListStatus(matchData.MatchId, matchData.sMission.MissionId, matchData.sMission.MissionStatus[2], 2);

        // Attaches a MissionRewardMsgNormal component to each row object, looked up by its type
        // name.
        arMission[0].transform.gameObject.AddComponent("MissionRewardMsgNormal");
        arMission[1].transform.gameObject.AddComponent("MissionRewardMsgNormal");
        arMission[2].transform.gameObject.AddComponent("MissionRewardMsgNormal");
    }

    void ContinueBtnClick()
    {
        // If the match needs more stamina than the player has, a notice opens whose callback
        // offers the ST shop; otherwise the popup hides and the match starts again through the
        // NORMAL game list.
        if (m_MatchListItem.m_MatchInfo.match_req_st > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(MsgBoxShopST,
                    "ui_n_error_shortage_st_title",
                    "ui_n_error_req_st");
        }
        else
        {
            gameObject.SetActive(false);
            //다시공략
            MenuMain.instance.gameList.transform.Find(eCONTENT.NORMAL.ToString()).GetComponent<GameList>().ItemClick(m_MatchListItem, string.Empty);
        }
    }

    void AllReceiveBtnClick()
    {
        BasicMatch? basicMatch = Singleton<MatchManager>.Instance.GetMatchInfo(m_nMatchId);
        if (basicMatch == null)
        {
            return;
        }

        BasicMatch matchData = (BasicMatch)basicMatch;
        Boolean bCheckReward = false;
        // The take-all request is sent only when at least one mission status equals 1; with none,
        // nothing is sent.
        for (int i = 0; i < matchData.sMission.MissionStatus.Length; ++i)
        {
            if (matchData.sMission.MissionStatus[i] == 1)
            {
                bCheckReward = true;
            }
        }

        if (bCheckReward == false)
        {
            return;
        }

        CS_MissionRewardAll pktReq = new CS_MissionRewardAll();
        pktReq.match_id = m_nMatchId;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pktReq);
    }

    void CloseBtnClick()
    {
        gameObject.SetActive(false);

        // Closing at tutorial step STEP_MISSION15 advances the tutorial, but only if a tutorial
        // instance exists.
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MISSION15))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
    }

    private void MsgBoxShopST()
    {
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.ST);
    }

    public void RefreshMission(Int32 nMatchId)
    {
        SetMissionListPopup(nMatchId, null);
    }

    public void AppBackButtonClick()
    {
        CloseBtnClick();
    }
}
