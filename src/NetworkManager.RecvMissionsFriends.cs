/*
 * Receives server-to-client packets for matches, special and All-Star lists, sponsor and chain
 * missions, friends, the transfer market, mail and a few asset counters, and applies each one to
 * the client's managers and menus. Variable-length replies carry a count in the message, followed
 * by fixed-size records in m_RecvBuf starting at attachedInfoStartOffset; handlers clear the
 * cached collection and rebuild it from those records. State lives in shared singletons
 * (MatchManager, SponsorManager, FriendListManager, PlayerAssetManager), and UI refreshes happen
 * only when MenuMain.instance exists. Failure codes map to text keys shown in the notice box;
 * unmapped codes show nothing. The chain mission list reply requests the sponsor list and finishes
 * login handling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public partial class NetworkManager : SingletonBehaviour<NetworkManager>
{
    #region Match
    /// <summary>
    /// Hands the packet to MatchManager first, so its All-Star state is updated before the
    /// formation view closes and the list below refreshes from it.
    /// </summary>
    void OnRecv_SC_AllStarCreate(SC_AllStarCreate msg)
    {
        MatchManager.Instance.OnRecv_SC_AllStarCreate(msg);

        //팀 포메이션 뷰 닫기(All-Star전 생성 패킷)
        MainBattleTeamFormationViewExt.setCloseSafe(MenuMain.instance.teamformationView);
        // The refresh happens only when the current game list is the All-Star list; for any other
        // list type the cast yields null and nothing is refreshed.
        GameListALLSTAR list = MenuMain.instance.CurGameList as GameListALLSTAR;

        if (list != null)
            list.RefreshGameListInfo();
    }
    #endregion

    /// <summary>
    /// Maps reason codes to notice popups. 0 is a generic entry error, 1 is a shortage error, and 2
    /// attaches ReqRefreshSpecialMatch so the special match list is re-requested once the box is
    /// confirmed. Any other reason shows no popup.
    /// </summary>
    void OnRecv_SC_MatchStartFail(SC_MatchStartFail RepMatchStartFailMsg)
    {
        Debug.Log("OnRecv_SC_MatchStartFail");

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;

        // The handler is only logged and the box is only fetched before this check, so an unmapped
        // reason leaves the notice box unopened.
        if (RepMatchStartFailMsg.reason == 0)
        {
            msgBox.Open(null
                , "ui_n_error_enter_title"
                , "ui_n_error_enter"
                , null
                , null
                , false);
        }
        else if (RepMatchStartFailMsg.reason == 1)
        {
            msgBox.Open(null
                , "ui_n_error_shortage_st_title"
                , "ui_n_error_req_st"
                , null
                , null
                , false);
        }
        else if (RepMatchStartFailMsg.reason == 2)
        {
            // The first argument to Open is the confirm callback. Only this case sets it, so
            // closing this box also refreshes the special match data.
            msgBox.Open(() => ReqRefreshSpecialMatch()
                , "ui_n_error_enter_title"
                , "ui_n_error_enter_Smatch"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// Uses a different numbering from OnRecv_SC_MatchStartFail, with the same popups shifted. 1 is
    /// a shortage, 2 is a generic entry error, and 3 re-requests the special match list on confirm.
    /// Code 0 and unknown codes show nothing.
    /// </summary>
    void OnRecv_SC_AllStarMatchStartFail(SC_AllStarMatchStartFail msg)
    {
        Debug.Log("OnRecv_SC_AllStarMatchStartFail");

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;

        if (msg.error_code == 1)
        {
            msgBox.Open(null
                , "ui_n_error_shortage_st_title"
                , "ui_n_error_req_st"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 2)
        {
            msgBox.Open(null
                , "ui_n_error_enter_title"
                , "ui_n_error_enter"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 3)
        {
            msgBox.Open(() => { ReqRefreshSpecialMatch(); }
                , "ui_n_error_enter_title"
                , "ui_n_error_enter_Smatch"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// The reward popup appears only when the match is known to MatchManager and reward_type is
    /// non-zero. The new-reward marker on the main menu is refreshed in every case while the menu
    /// exists.
    /// </summary>
    void OnRecv_SC_MissionReward(SC_MissionReward RepMissionRewardMsg)
    {
        Debug.Log("OnRecv_SC_MissonReward");

        var sModeMatchInfo = MatchManager.Instance.GetMatchInfo(RepMissionRewardMsg.match_id);
        if (sModeMatchInfo != null && RepMissionRewardMsg.reward_type != 0)
        {
            // Example: a reward_type of 3 on the wire selects enum ordinal 2. The != 0 check above
            // keeps the subtraction from producing -1.
            eMissionRewardType rewardType = (eMissionRewardType)(RepMissionRewardMsg.reward_type - 1); // enum 첫번째 값이 None

            if (MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxReward.OpenMissionReward(rewardType
                    , RepMissionRewardMsg.reward_value
                    , null
                    , null);
            }
        }

        // 메인메뉴의 보상 데이터를 변경한다
        if (MenuMain.instance != null)
        {
            // Runs even when no popup was shown, so the main menu's reward indicator is
            // re-evaluated after any reward reply.
            MenuMain.instance.centerMenus.GetComponent<MainMenus>().SetEnableNewMissionReward();
        }
    }

    /// <summary>
    /// Codes 0 to 3 map in order to error_0001 to error_0004 with an empty title. Other codes show
    /// no popup.
    /// </summary>
    void OnRecv_SC_MissionRewardFail(SC_MissionRewardFail RepMissionRewardFailMsg)
    {
        Debug.Log("OnRecv_SC_MissonReward");

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;
        if (RepMissionRewardFailMsg.fail_reason == 0)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0001"
                , null
                , null
                , false);
        }
        else if (RepMissionRewardFailMsg.fail_reason == 1)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0002"
                , null
                , null
                , false);
        }
        else if (RepMissionRewardFailMsg.fail_reason == 2)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0003"
                , null
                , null
                , false);
        }
        else if (RepMissionRewardFailMsg.fail_reason == 3)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0004"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// A closed match is removed from the cache and nothing else happens. An open match is inserted
    /// when unknown, or its status and mission progress are merged into the cached entry.
    /// </summary>
    void OnRecv_SC_SpecialMatch(SC_SpecialMatch msg)
    {
        Debug.Log("Recv SC_SpecialMatch");
        if (!msg.updated_match.isOpen)
        {
            // The cache is keyed by MatchId, so a closing update drops the match from later list
            // builds.
            MatchManager.Instance.dicSpecialMatch.Remove(msg.updated_match.match.MatchId);
            return;
        }

        var matchInfo = MatchManager.Instance.GetMatchInfo(msg.updated_match.match.MatchId);

        // GetMatchInfo returning null is the signal that the match is new, so the whole received
        // record is stored as is.
        if (matchInfo == null)
        {
            MatchManager.Instance.dicSpecialMatch.Add(msg.updated_match.match.MatchId, msg.updated_match);
        }
        else
        {
            // update
            var match = MatchManager.Instance.GetSpecialMatchInfo(msg.updated_match.match.MatchId);
            // The nullable result shows BasicSpecialMatch is a struct, so sm is a copy. Only the
            // match status, the mission id and the two mission arrays are taken from the update;
            // other fields such as remain_time keep their cached values.
            if (match != null)
            {
                BasicSpecialMatch sm = match.Value;
                sm.match.MatchStatus = msg.updated_match.match.MatchStatus;
                sm.match.sMission.MissionId = msg.updated_match.match.sMission.MissionId;
                // Copies element by element into the arrays already held by the copy, rather than
                // replacing the array references.
                CNetConverter.ArrayMemCopy(msg.updated_match.match.sMission.MissionStatus, sm.match.sMission.MissionStatus);
                CNetConverter.ArrayMemCopy(msg.updated_match.match.sMission.Value, sm.match.sMission.Value);

                // Because sm is a struct copy, editing it does not change the dictionary. Removing
                // and re-adding under the same key writes the merged value back.
                MatchManager.Instance.dicSpecialMatch.Remove(sm.match.MatchId);
                MatchManager.Instance.dicSpecialMatch.Add(sm.match.MatchId, sm);
            }
        }
    }

    /// <summary>
    /// Rebuilds the full special match cache and the per-chapter end times, then either runs a
    /// pending one-shot callback or refreshes the battle page's match list.
    /// </summary>
    void OnRecv_SC_AllSpecialMatch(SC_AllSpecialMatch msg, int attachedInfoStartOffset)
    {
        Debug.Log("Recv SC_AllSpecialMatch");
        // Captured before the caches are cleared, so the count comparison below sees the state
        // before this packet.
        var oldCount = MatchManager.Instance.GetQuestCount;

        MatchManager.Instance.dicSpecialMatch.Clear();
        MatchManager.Instance.dicChapterEndTimes.Clear();

        // Record i starts at attachedInfoStartOffset + i * matchSize. For example, with a size of
        // 40 and a start of 16, the third record (i = 2) is read at byte 96.
        int matchSize = CNetConverter.GetSize<BasicSpecialMatch>();
        for (int i = 0; i < msg.match_count; ++i)
        {
            BasicSpecialMatch match = CNetConverter.ByteArrayToObject<BasicSpecialMatch>(m_RecvBuf, attachedInfoStartOffset + i * matchSize);
            // Closed matches are skipped entirely, so they add neither a cache entry nor a chapter
            // end time.
            if (match.isOpen)
            {
                MatchManager.Instance.dicSpecialMatch.Add(match.match.MatchId, match);
                SMatch sMode = DBManager.Instance.GetGameMatch(match.match.MatchId) as SMatch;
                // The first open match seen for a chapter sets that chapter's end time. Later
                // matches in the same chapter are ignored because of the ContainsKey check.
                if (sMode != null&& !MatchManager.Instance.dicChapterEndTimes.ContainsKey(sMode.chapter_id))
                {
                    // remain_time is counted in minutes from local time at receipt. For example,
                    // 90 gives an end time one and a half hours after the packet arrives.
                    MatchManager.Instance.dicChapterEndTimes.Add(sMode.chapter_id, DateTime.Now.AddMinutes(match.remain_time));
                }

            }
        }
        var newCount = MatchManager.Instance.GetQuestCount;
        // The new-quest notice fires only on a transition from zero to some count. Going from 2 to
        // 5 shows nothing, while going from 0 to 3 calls SetShowNewQuest(3).
        if(oldCount==0&&newCount>0)
        {
            MatchManager.Instance.SetShowNewQuest(newCount);
        }


        // When a callback is pending, it replaces the default list refresh below; the two are
        // never both run for one packet.
        if (MatchManager.Instance.OnRecvSpecialMatchFunc != null)
        {
            var temp = MatchManager.Instance.OnRecvSpecialMatchFunc;
            // Cleared before the call so the callback runs once, and so a callback that registers
            // a new handler does not have it wiped afterwards.
            MatchManager.Instance.OnRecvSpecialMatchFunc = null;
            temp();
        }
        else
        {
            // 매치 리스트 뷰
            if (MenuMain.instance != null && MenuMain.instance.CurPage == eMAINPAGE.BATTLE)
            {
                // With no content selected, the battle page switches to the special list. If the
                // special list is already shown, it re-reads chapters instead. Other content types
                // are left alone.
                if (MenuMain.instance.eGameContent == eCONTENT.NOTHING)
                {
                    MenuMain.instance.SetGameList(eCONTENT.SPECIAL, null, eCHAPTER.NOTHING, false);
                }
                else if (MenuMain.instance.eGameContent == eCONTENT.SPECIAL)
                {
                    GameListSPECIAL list = MenuMain.instance.CurGameList as GameListSPECIAL;
                    if (list != null)
                        list.OnRefreshChapter();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the All-Star room cache from the attached records, keyed by room_sid, then shows or
    /// refreshes the All-Star list on the battle page.
    /// </summary>
    void OnRecv_SC_AllStarList(SC_AllStarList msg, int attachedInfoStartOffset)
    {
        MatchManager.Instance.dicAllStarRoomInfo.Clear();
        int roomSize = CNetConverter.GetSize<BasicAllStarRoomInfo>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicAllStarRoomInfo roomInfo = CNetConverter.ByteArrayToObject<BasicAllStarRoomInfo>(m_RecvBuf, attachedInfoStartOffset + i * roomSize);
            // A room is dropped only when room_status is 1 and my_join_status is 0 together. Rooms
            // with either value different are kept.
            if (roomInfo.room_status == 1 && roomInfo.my_join_status == 0)
                continue;

            // The cache was cleared just above, so duplicates can only come from repeated room_sid
            // values within this one packet.
            MatchManager.Instance.dicAllStarRoomInfo.Add(roomInfo.room_sid, roomInfo);
        }

        // 매치 리스트 뷰
        if (MenuMain.instance != null && MenuMain.instance.CurPage == eMAINPAGE.BATTLE)
        {
            if (MenuMain.instance.eGameContent == eCONTENT.NOTHING)
            {
                MenuMain.instance.SetGameList(eCONTENT.ALLSTAR, null, eCHAPTER.NOTHING, false);
            }
            else if (MenuMain.instance.eGameContent == eCONTENT.ALLSTAR)
            {
                GameListALLSTAR list = MenuMain.instance.CurGameList as GameListALLSTAR;
                if (list != null)
                    list.OnRefreshRoom();
            }
        }
    }

    #region Sponsor Mission
    /// <summary>
    /// The list always ends up with two entries: index 0 is the daily mission and index 1 is the
    /// seasonal one.
    /// </summary>
    void OnRecv_SC_SponsorList(SC_SponsorList msg, int attachedInfoStartOffset)
    {
        SponsorManager.Instance.SMissionList.Clear();
        SponsorManager.Instance.SMissionList.Add(msg.daily);
        SponsorManager.Instance.SMissionList.Add(msg.season);
        // The end time is derived from remaining seconds at receipt. For example, 3600 gives one
        // hour after now. The total season length is stored separately as seconds.
        SponsorManager.Instance.SeasonEndTime = DateTime.Now.AddSeconds(msg.season_remain_second);
        SponsorManager.Instance.SeasonTermSec = (uint)msg.season_total_second;

        // 후원 미션 변경 팝업
        if (MenuMain.instance != null && !TutorialManager.CreateInstance && SponsorManager.Instance.m_bReqShowPopup)
        {
            MenuMain.instance.ShowSponsorMissionPopup(true);
            // Cleared only after showing, so the popup opens once per request rather than on every
            // list refresh.
            SponsorManager.Instance.m_bReqShowPopup = false;
        }
    }

    void OnRecv_SC_SponsorChange(SC_SponsorChange msg)
    {
        // Matches the cached mission by sponsor_id and copies in its status and value arrays, then
        // passes it to SetSMission so the manager holds the update.
        foreach (var item in SponsorManager.Instance.SMissionList)
        {
            if (item.sponsor_id == msg.using_sponsor.sponsor_id)
            {
                CNetConverter.ArrayMemCopy<byte>(msg.using_sponsor.status, item.status);
                CNetConverter.ArrayMemCopy<int>(msg.using_sponsor.val, item.val);
                SponsorManager.Instance.SetSMission(item);
            }
        }

        // 후원 미션 장착 팝업
        if (MenuMain.instance != null)
        {
            // Refreshes the equipped-sponsor display first, then closes the change popup by
            // passing false.
            MenuMain.instance.SponsorMissionObjectUI.SelectSponsorChange();

            // 후원 미션 변경 팝업
            MenuMain.instance.SponsorMissionObjectUI.ChangePopupShow(false);
        }
    }

    /// <summary>
    /// Without a main menu the failure is dropped silently. Codes 0 to 2 share one title and differ
    /// only in the body key; other codes show nothing.
    /// </summary>
    void OnRecv_SC_SponsorChangeFail(SC_SponsorChangeFail msg)
    {
        if (MenuMain.instance == null)
            return;

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;

        if (msg.error_code == 0)
        {
            msgBox.Open(null
                , "ui_sp_error_sponsor_change_title2"
                , "ui_sp_error_sponsor_change2"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 1)
        {
            msgBox.Open(null
                , "ui_sp_error_sponsor_change_title2"
                , "Error_code_1"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 2)
        {
            msgBox.Open(null
                , "ui_sp_error_sponsor_change_title2"
                , "3"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// return_code 0 means no popup at all. Codes 1 and 2 map to error_0005 and error_0006, and any
    /// other code shows nothing.
    /// </summary>
    void OnRecv_SC_SponsorAdd(SC_SponsorAdd msg)
    {
        if (msg.return_code == 0)
        {
            return;
        }

        if (MenuMain.instance == null)
            return;

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;

        if (msg.return_code == 1)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0005"
                , null
                , null
                , false);
        }
        else if (msg.return_code == 2)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0006"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// The returned value is a struct copy, so after the status slot is set it is handed back with
    /// SetSMission.
    /// </summary>
    void OnRecv_SC_SponsorMissionReward(SC_SponsorMissionReward msg)
    {
        var sMission = SponsorManager.Instance.GetSMission(msg.sponsor_id);
        if (sMission != null)
        {
            // msg.index selects the mission slot within the sponsor's status array. The value 2 is
            // the same marker that chain mission rewards write into their status.
            sMission.Value.status[msg.index] = 2;
            SponsorManager.Instance.SetSMission(sMission.Value);

            // Unlike OnRecv_SC_MissionReward, there is no zero check here. The same minus-one
            // mapping applies, so a wire value of 1 selects enum ordinal 0.
            eMissionRewardType rewardType = (eMissionRewardType)(msg.reward_type - 1); // enum 첫번째 값이 None

            if (MenuMain.instance != null)
            {
                // The mission popup is refreshed before the reward box opens, so it already shows
                // the claimed slot.
                MenuMain.instance.SponsorMissionObjectUI.UpdateMissionPopup();
                MsgBoxManager.Instance.MsgBoxReward.OpenMissionReward(rewardType
                    , msg.reward_value
                    , null
                    , null);
                MenuMain.instance.centerMenus.GetComponent<MainMenus>().SetEnableNewMissionReward();
            }
        }
    }

    /// <summary>
    /// Code 0 maps to error_0007, while codes 1 to 3 reuse error_0002 to error_0004 as in the
    /// regular mission fail handler. Other codes show nothing.
    /// </summary>
    void OnRecv_SC_SponsorMissionRewardFail(SC_SponsorMissionRewardFail msg)
    {
        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;
        if (msg.fail_reason == 0)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0007"
                , null
                , null
                , false);
        }
        else if (msg.fail_reason == 1)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0002"
                , null
                , null
                , false);
        }
        else if (msg.fail_reason == 2)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0003"
                , null
                , null
                , false);
        }
        else if (msg.fail_reason == 3)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0004"
                , null
                , null
                , false);
        }
    }

    /// <summary>
    /// Index i in reward_type and reward_value is also the slot index in the cached status array. A
    /// zero entry means that slot earned nothing this time.
    /// </summary>
    void OnRecv_SC_SponsorMissionRewardAll(SC_SponsorMissionRewardAll msg)
    {
        BasicSponsorMission? sMission = SponsorManager.Instance.GetSMission(msg.sponsor_id);
        if (sMission != null)
        {
            for (int i = 0; i < msg.reward_type.Length; ++i)
            {
                if (msg.reward_type[i] != 0)
                {
                    // Each rewarded slot is stored, redrawn and given its own reward box. Three
                    // rewarded slots open three reward popups in turn.
                    sMission.Value.status[i] = 2;
                    SponsorManager.Instance.SetSMission(sMission.Value);

                    eMissionRewardType rewardType = (eMissionRewardType)(msg.reward_type[i] - 1); // enum 첫번째 값이 None

                    if (MenuMain.instance != null)
                    {
                        MenuMain.instance.SponsorMissionObjectUI.UpdateMissionPopup();
                        MsgBoxManager.Instance.MsgBoxReward.OpenMissionReward(rewardType
                            , msg.reward_value[i]
                            , null
                            , null);
                        MenuMain.instance.centerMenus.GetComponent<MainMenus>().SetEnableNewMissionReward();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes the full type and value arrays to one list popup instead of opening a box per reward
    /// as the sponsor version does.
    /// </summary>
    void OnRecv_SC_MissionRewardAll(SC_MissionRewardAll msg)
    {
        if (MenuMain.instance != null)
        {
            MsgBoxManager.Instance.MsgBoxReward.OpenMissionRewardList(msg.reward_type
                , msg.reward_value
                , null);
            MenuMain.instance.centerMenus.GetComponent<MainMenus>().SetEnableNewMissionReward();
        }
    }
    #endregion

    /// <summary>
    /// Final step of the login sequence. It rebuilds the chain mission list, sorts it, requests the
    /// sponsor list, and then either asks for a nickname or starts the event display.
    /// </summary>
    void OnRecv_SC_ChainMissionList(SC_ChainMissionList msg, int attachedInfoStartOffset)
    {
        SponsorManager.Instance.CMissionList.Clear();
        int size = CNetConverter.GetSize<BasicChainMission>();
        for (int i = 0; i < msg.chain_mission_count; ++i)
        {
            BasicChainMission info = CNetConverter.ByteArrayToObject<BasicChainMission>(m_RecvBuf, attachedInfoStartOffset + i * size);
            SponsorManager.Instance.CMissionList.Add(info);
        }

        // Sorted once after all records are added, so list order follows SortByComplete, not
        // server order.
        SponsorManager.Instance.CMissionList.Sort(SponsorManager.SortByComplete);

        // 요청 보내기
        {
            // The sponsor list request is chained here, so OnRecv_SC_SponsorList arrives after
            // chain missions are loaded.
            CS_SponsorList reqMsg = new CS_SponsorList();
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(reqMsg);
        }

        // 로그인 후처리(마지막)
        if (LoginManager.Instance != null)
        {
            // An empty nickname means the input box opens instead of the event list, so events
            // wait until a nickname exists.
            if (string.IsNullOrEmpty(SingletonBehaviour<PlayerAssetManager>.Instance.NickName))
            {
                LoginManager.Instance.OpenInputBox();
            }
            else
            {
                C2SMercuryManager.Instance.ShowEvent(false); // 메르세르 이벤트 첫발송 리스트
            }
        }
    }

    void OnRecv_SC_AddChainMission(SC_AddChainMission msg)
    {
        // Appended without re-sorting, so the new mission sits at the end until the next sort.
        SponsorManager.Instance.CMissionList.Add(msg.added_mission);
    }

    void OnRecv_SC_ClearChainMission(SC_ClearChainMission msg)
    {
    }

    void OnRecv_SC_ChainMissionReward(SC_ChainMissionReward msg)
    {
        // Works on a copy of the cached struct: it sets status 2, writes the copy back with
        // SetCMission, and then re-sorts because SortByComplete depends on status.
        var cMission = SponsorManager.Instance.GetCMission(msg.chain_mission_id);
        if (cMission != null)
        {
            BasicChainMission mission = cMission.Value;
            mission.status = 2;
            SponsorManager.Instance.SetCMission(mission);

            SponsorManager.Instance.CMissionList.Sort(SponsorManager.SortByComplete);

            if (MenuMain.instance != null)
            {
                // Same minus-one mapping as the other reward handlers: a wire value of 1 selects
                // enum ordinal 0.
                eMissionRewardType rewardType = (eMissionRewardType)(msg.reward_type - 1); // enum 첫번째 값이 None

                if (MenuMain.instance != null)
                {
                    MenuMain.instance.SponsorMissionObjectUI.UpdateMissionPopup();
                    MsgBoxManager.Instance.MsgBoxReward.OpenMissionReward(rewardType
                        , msg.reward_value
                        , null
                        , null);
                    MenuMain.instance.centerMenus.GetComponent<MainMenus>().SetEnableNewMissionReward();
                }
            }
        }
    }

    /// <summary>
    /// Requires the main menu. Codes 0, 1 and 2 map to error_0001, error_0003 and error_0004; other
    /// codes show nothing.
    /// </summary>
    void OnRecv_SC_ChainMissionRewardFail(SC_ChainMissionRewardFail msg)
    {
        if (MenuMain.instance == null)
            return;

        // 오류 팝업
        MsgBoxYNBehaviour msgBox = MsgBoxManager.Instance.MsgBoxNotice;
        if (msg.error_code == 0)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0001"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 1)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0003"
                , null
                , null
                , false);
        }
        else if (msg.error_code == 2)
        {
            msgBox.Open(null
                , string.Empty
                , "error_0004"
                , null
                , null
                , false);
        }
    }

    #region friend
    /// <summary>
    /// Builds one list of recommended friends and passes it to FriendListManager with true, where
    /// OnRecv_SC_Friend passes false for the regular friend list.
    /// </summary>
    void OnRecv_SC_FriendAndRecommend(SC_FriendAndRecommend msg, int attachedInfoStartOffset)
    {
        List<FriendInfo> friendInfos = new List<FriendInfo>();

        // 튜토리얼 중(친구 슬롯 확장 - 나레이션 노드 스톱)
        if (TutorialManager.CreateInstance)
        {
            // 유니티 호한 코딩으로 받은 데이터 아님
            BasicRecommendFriendInfo friendInfo = new BasicRecommendFriendInfo();
            // During a tutorial, a locally built entry with fixed card and level values is placed
            // first, ahead of the server records. Its name comes from a localized text key and its
            // country from this client's setting.
            friendInfo.card_id = 90108;
            friendInfo.card_lv = 1;
            friendInfo.friend_lv = 1;
            friendInfo.friend_nickname = Util.GetBytes(DBManager.Instance.GetText("ui_tutorial_dumy_character"));
            friendInfo.friend_sid = 0;
            friendInfo.skill_lv = 1;
            friendInfo.country = Util.GetBytes(NetworkManager.Instance.Country);

            friendInfos.Add(new FriendInfo(friendInfo));
        }

        // Recommendation records are read with the BasicFriendInfo record size, using the same
        // offset formula as the other list handlers.
        int size = CNetConverter.GetSize<BasicFriendInfo>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicFriendInfo friendInfo = CNetConverter.ByteArrayToObject<BasicFriendInfo>(m_RecvBuf, attachedInfoStartOffset + i * size);
            friendInfos.Add(new FriendInfo(friendInfo));
        }

        FriendListManager.Instance.OnResponse(friendInfos, true);
    }

    void OnRecv_SC_Friend(SC_Friend msg, int attachedInfoStartOffset)
    {
        List<FriendInfo> friendInfos = new List<FriendInfo>();

        int size = CNetConverter.GetSize<BasicFriendInfo>();
        for (int i = 0; i < msg.my_friend_count; ++i)
        {
            BasicFriendInfo friendInfo = CNetConverter.ByteArrayToObject<BasicFriendInfo>(m_RecvBuf, attachedInfoStartOffset + i * size);
            friendInfos.Add(new FriendInfo(friendInfo));
        }

        FriendListManager.Instance.OnResponse(friendInfos, false);
        // The friend count is read after OnResponse has taken the new list, so both achievement
        // checks see the updated total.
        GooglePlayManager.Instance.CheckFriendAchievement(FriendListManager.Instance.GetFriendCnt());
        GameCenterManager.Instance.CheckFriendAchievement(FriendListManager.Instance.GetFriendCnt());
    }

    /// <summary>
    /// Result 0 refreshes an open friend panel. Results 1 to 4 each show a notice under the friend
    /// title while the main menu exists. Other results do nothing.
    /// </summary>
    void OnRecv_SC_FriendResponse(SC_FriendResponse msg)
    {
        // 성공
        if (msg.result == 0)
        {
            // 친구 목록이 열려있으면 갱신
            if (MenuMain.instance != null && MenuMain.instance.FriendListPanel.gameObject.activeSelf)
            {
                var panel = MenuMain.instance.FriendListPanel;
                // The panel reference is captured before the request. When the callback runs, the
                // panel reopens in the state and sub-state it had at that point.
                FriendListManager.Instance.ReqFriendList(false, () =>
                {
                    FriendListPanelExt.OpenSafe(panel, true, panel.CurState, panel.CurSubState);
                });
            }
        }
        else if (msg.result == 1) // 실패
        {
            if (MenuMain.instance != null)
                MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                    "ui_friend_friend",
                    "Fail",
                    null,
                    null,
                    false);
        }
        else if (msg.result == 2) // DB 처리 오류
        {
            if (MenuMain.instance != null)
                MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                    "ui_friend_friend",
                    "ui_friend_server_error",
                    null,
                    null,
                    false);
        }
        else if (msg.result == 3) // 상대방 친구목록 처리중
        {
            if (MenuMain.instance != null)
                MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                    "ui_friend_friend",
                    "ui_friend_full_error",
                    null,
                    null,
                    false);
        }
        else if (msg.result == 4) // 목록 초과
        {
            if (MenuMain.instance != null)
                MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                    "ui_friend_friend",
                    "ui_friend_full_list_error",
                    null,
                    null,
                    false);
        }
    }

    /// <summary>
    /// Re-requests the list only while the panel is visible, and reopens it with the same state and
    /// sub-state once the list arrives.
    /// </summary>
    void OnRecv_SC_FriendDelete(SC_FriendDelete msg)
    {
        // 친구 목록이 열려있으면 갱신
        if (MenuMain.instance != null && MenuMain.instance.FriendListPanel != null && MenuMain.instance.FriendListPanel.gameObject.activeSelf)
        {
            var panel = MenuMain.instance.FriendListPanel;
            FriendListManager.Instance.ReqFriendList(false, () =>
            {
                panel.Open(true, panel.CurState, panel.CurSubState);
            });
        }
    }
    #endregion friend


    /// <summary>
    /// Every code is logged. Code 0 ends here; failures show a popup only while the card info popup
    /// is active.
    /// </summary>
    void OnRecv_SC_UpdatePassive(SC_UpdatePassive msg)
    {
        Debug.Log(string.Format("SC_UpdatePassive error code - {0}", msg.error_code));

        // 성공
        if (msg.error_code == 0)
            return;

        if (CardInfoPopup.Instance != null && CardInfoPopup.Instance.gameObject.activeSelf)
        {
            string title = null;
            string message = null;
            switch (msg.error_code)
            {
                // Cases 1 and 2 pick title and body keys. Case 3 opens its own gold shortage box
                // and returns. Any other code leaves both keys null, so no popup appears.
                case 1: // 오리지널 카드
                    title = "ui_n_error_exist_title";
                    message = "ui_n_error_exist";
                    break;

                case 2: // 특화로 인한 초기화 비용 부족
                    title = "ui_ch_specialization_reset_error_title";
                    message = "ui_ch_specialization_reset_error";
                    break;

                case 3: // 골드(GP) 부족
                    CardInfoPopup.Instance.m_SpecializePopup.OpenMsgBoxNoticeShortageGold();
                    return;
            }

            if (title != null && message != null)
            {
                CardInfoPopup.Instance.m_SpecializePopup.m_MsgBoxNotice.Open(null, title, message, null, null);
            }
        }
    }

    //MyAllStarInfo
    void OnRecv_SC_MyAllStar(SC_MyAllStar msg)
    {
        // Passed straight to MatchManager, which owns the All-Star state.
        MatchManager.Instance.OnRev_SC_MyAllStar(msg);
    }

    void OnRecv_SC_DefaultCard(SC_DefaultCard msg)
    {
        // The new default card index is stored before the result is checked, so it changes even
        // when the tutorial reports result 1.
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard = (byte)msg.index;

        // In a tutorial, result 0 clears the current object and advances one step, result 1 clears
        // the whole tutorial system, and other results only set the default card.
        if (TutorialManager.CreateInstance)
        {
            // 튜토리얼에서 메인 카드 변경
            SingletonBehaviour<TutorialManager>.Instance.SetDefaultCard();

            // 튜토리얼에서 메인 카드 변경 확인
            if (msg.result == 0)
            {
                SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (msg.result == 1)
            {
                SingletonBehaviour<TutorialManager>.Instance.AllClearTutorialSystem();
            }
        }

        // The main hero sprite is refreshed last, after the stored index has changed.
        if (MenuMain.instance != null)
            MenuMain.instance.SetMainHeroinSprite();
    }

    void OnRecv_SC_UpdateGP(SC_UpdateGP msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.GP = msg.GP;
    }

    #region transfer
    /// <summary>
    /// Handled only while the main menu exists. Result 0 is silent, 2 opens a shortage notice that
    /// uses the yes/no box, and every other value shows the generic reset failure.
    /// </summary>
    void OnRecv_SC_TransferReload(SC_TransferReload msg)
    {
        if (MenuMain.instance != null)
        {
            if (msg.result == 0)
                return;

            if (msg.result == 2)
            {
                MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN
                    , "ui_transfer_chronostone_shortage_reset_title"
                    , "ui_transfer_chronostone_shortage_reset");
            }
            else
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_transfer_reset_fail_title", "ui_transfer_reset_fail", null, null);
            }
        }
    }

    /// <summary>
    /// On success, type 0 opens a card popup and type 1 opens a stone popup; the mission reward
    /// popup follows either way. On failure, result 1 is a GP shortage and anything else is a
    /// generic recruit failure.
    /// </summary>
    void OnRecv_SC_TransferBuy(SC_TransferBuy msg)
    {
        if (MenuMain.instance != null)
        {
            if (msg.result == 0)
            {
                if (MenuMain.instance != null)
                {
                    if (msg.type == 0) // 카드인 경우
                    {
                        // The card is built with inventory id 0, level 1 and the received clover
                        // count. isnewcard is treated as new only when it equals 1.
                        MsgBoxManager.Instance.CardInfoPopup.Open(
                            new InvenCard(0, msg.card_id, 1, cloverCnt: msg.clover),
                            msg.isnewcard == 1 ? true : false,
                            true, null, false, false, true, false, true);

                        // The card's appear sound plays with the popup's speech-bubble creator as
                        // the callback.
                        CSoundManager.Instance.PlayAppearSound(msg.card_id, true, MsgBoxManager.Instance.CardInfoPopup.CreateCardInfoSpeechBubble);
                    }
                    else if (msg.type == 1) // 스톤일 경우
                    {
                        if (MenuMain.instance.TransferMarketPanel != null)
                        {
                            // The bought stone is looked up in the inventory by card_sid. If it is
                            // missing, a stand-alone stone with id 0 and the bought card_id is
                            // shown instead.
                            SpiritStone stone = SpiritStoneInventory.Instance.GetSpiritStone(msg.card_sid);
                            if (stone == null)
                                stone = new SpiritStone(0L, msg.card_id, 1, false);

                            MenuMain.instance.TransferMarketPanel.m_StonePopup.OpenStoneInfo(stone);
                        }
                    }
                    // Runs after either reward type, and also for a type that matches neither
                    // branch, as long as the result is 0.
                    MissionRewardManager.Instance.ShowMissionRewardPopup();
                }
            }
            else
            {
                string title = null;
                string message = null;

                if (msg.result == 1)
                {
                    title = "ui_transfer_gp_shortage_title";
                    message = "ui_transfer_gp_shortage";
                }
                else
                {
                    title = "ui_transfer_recruit_fail_title";
                    message = "ui_transfer_recruit_fail";
                }

                MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, message, null, null);
            }
        }
    }
    #endregion

    /// <summary>
    /// Success shows the same card popup and sound as a transfer card purchase. Failure maps result
    /// 4 to a shortage, 1 to season end, and anything else to the generic recruit failure.
    /// </summary>
    void OnRecv_SC_BuyEventScout(SC_BuyEventScout msg)
    {
        if (MenuMain.instance != null)
        {
            if (msg.result == 0)
            {
                if (MenuMain.instance != null)
                {
                    MsgBoxManager.Instance.CardInfoPopup.Open(
                        new InvenCard(0, msg.card_id, 1, cloverCnt: msg.clover),
                        msg.isnewcard == 1 ? true : false,
                        true, null, false, false, true, false, true);

                    CSoundManager.Instance.PlayAppearSound(msg.card_id, true, MsgBoxManager.Instance.CardInfoPopup.CreateCardInfoSpeechBubble);

                    MissionRewardManager.Instance.ShowMissionRewardPopup();
                }
            }
            else
            {
                if (MenuMain.instance != null)
                {
                    string title = null;
                    string message = null;

                    if (msg.result == 4)
                    {
                        title = "ui_transfer_event_shortage_title";
                        message = "ui_transfer_event_shortage";
                    }
                    else if (msg.result == 1)
                    {
                        title = "ui_transfer_event_season_end_title";
                        message = "ui_transfer_event_season_end";
                    }
                    else
                    {
                        title = "ui_transfer_recruit_fail_title";
                        message = "ui_transfer_recruit_fail";
                    }

                    MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, message, null, null);
                }
            }
        }
    }
    #region transfer

    /// <summary>
    /// Result 0 is silent, 1 opens the cash shortage notice using the yes/no box, and any other
    /// value shows the slot failure notice.
    /// </summary>
    void OnRecv_SC_TransferSlotPlus(SC_TransferSlotPlus msg)
    {
        if (MenuMain.instance != null)
        {
            if (msg.result == 0)
                return;

            if (msg.result == 1)
            {
                MsgBoxManager.Instance.MsgBoxNotice.OpenShortageCashNotice(MsgBoxManager.Instance.MsgBoxYN
                    , "ui_transfer_chronostone_shortage_title"
                    , "ui_transfer_chronostone_shortage_slot");
            }
            else
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_transfer_slot_fail_title", "ui_transfer_slot_fail", null, null);
            }
        }
    }

    /// <summary>
    /// Overwrites the stored cost with the server value with no UI refresh here.
    /// </summary>
    void OnRecv_SC_UpdateCost(SC_UpdateCost msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost = msg.cost;
    }
    #endregion

    #region Mail
    /// <summary>
    /// Result 0 also shows a popup, the send confirmation. Codes 1 to 3 show their errors. Any
    /// other result leaves the keys null, so nothing opens.
    /// </summary>
    void OnRecv_SC_MailWrite(SC_MailWrite msg)
    {
        if (MenuMain.instance != null)
        {
            string title = null;
            string message = null;

            switch (msg.result)
            {
                case 0:
                    title = "ui_mail_send_complete_title";
                    message = "ui_mail_send_complete";
                    break;

                case 1:
                    title = "ui_mail_mail_send_error_title";
                    message = "ui_mail_mail_send_error";
                    break;

                case 2:
                    title = "ui_mail_mail_delete_error_title";
                    message = "ui_mail_mail_delete_error";
                    break;

                case 3:
                    title = "ui_mail_mail_storage_error_title";
                    message = "ui_mail_mail_storage_error";
                    break;
            }

            if (title != null && message != null)
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, message);
            }
        }
    }

    void OnRecv_SC_MailCount(SC_MailCount msg)
    {
        // The server count replaces the local one rather than being added to it.
        Singleton<MailManager>.Instance.NewMailCount = msg.count;
    }

    void OnRecv_SC_FriendRequestCount(SC_FriendRequestCount msg)
    {
        // Like the mail count, the request count is taken directly from the server.
        FriendListManager.Instance.FriendReqCnt = msg.count;
    }
    #endregion
}
