/*
 * Handles several server responses and runs the guest-to-hub account binding flow. Character chain
 * messages update the current chain held by CharChainManager and queue clear rewards in
 * MissionRewardManager. System channel messages are rebuilt as requests and forwarded to the chat
 * server. Binding starts at HubGuestBind and goes: hub UID acquisition, an existence check with
 * the server, an optional user choice, the hub bind, a one-time "user/me" fetch, and finally
 * CS_GuestBind. The fields guestUid, m_jsonBind and saveUseGuest carry state between these
 * asynchronous steps.
 */
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using System;
using System.Text;
using C2SHub2Plugin;

//서버에 메시지 전송 담당
public partial class NetworkManager : SingletonBehaviour<NetworkManager>
{
    /// <summary>
    /// Set from C2SHubManager.GuestUID each time HubGuestBind starts.
    /// </summary>
    private string guestUid;    // 연동할 게스트 UID
    /// <summary>
    /// Parsed "user/me" response. While it is null, GuestBindDone fetches it before sending the
    /// bind packet, and a failed fetch sets it back to null.
    /// </summary>
    private JSONObject m_jsonBind;
    /// <summary>
    /// Holds the user's choice so that GuestBindDone, which runs after the asynchronous hub
    /// callbacks, can still read it.
    /// </summary>
    bool saveUseGuest;


        /// <summary>
        /// Responses with a nonzero error_code are ignored. START records the running chain. UPDATE
        /// and CLEAR act only when both the card base ID and the position match that recorded
        /// chain.
        /// </summary>
        private void OnRecv_SC_CharacterChain(SC_CharacterChain msg)
    {
        if (msg.error_code == 0)
        {
            if (msg.chain_command == (int)E_CHAIN_COMMAND.START)
            {
                Singleton<CharChainManager>.Instance.CurChainCharBaseID = msg.card_base_id;
                Singleton<CharChainManager>.Instance.CurChainValue      = msg.mission_value;
                Singleton<CharChainManager>.Instance.CurChainPosition   = msg.chain_position;

                if (CardInfoPopup.Instance != null && CardInfoPopup.Instance.gameObject.activeSelf)
                {
                    // The popup's start button is refreshed only while the card info popup is
                    // open.
                    CardInfoPopup.Instance.m_CharChainPopup.RefreshStartBtn(true);
                }
            }
            else if (msg.chain_command == (int)E_CHAIN_COMMAND.UPDATE)
            {
                // Stale or foreign updates for a chain other than the current one are dropped.
                if ((Singleton<CharChainManager>.Instance.CurChainCharBaseID == msg.card_base_id)
                 && (Singleton<CharChainManager>.Instance.CurChainPosition == msg.chain_position))
                {
                    Singleton<CharChainManager>.Instance.CurChainValue = msg.mission_value;
                }
            }
            else if (msg.chain_command == (int)E_CHAIN_COMMAND.CLEAR)
            {
                if ((Singleton<CharChainManager>.Instance.CurChainCharBaseID == msg.card_base_id)
                 && (Singleton<CharChainManager>.Instance.CurChainPosition == msg.chain_position))
                {
                    AchievementClear achievementClear   = new AchievementClear();
                    achievementClear.MissionId          = msg.card_base_id;
                    achievementClear.MissionIndex       = msg.chain_position;

                    // Read here, before the current-chain fields are reset below.
                    achievementClear.CharChainMissionInfo = Singleton<CharChainManager>.Instance.CurChainMissionInfo;
                    Singleton<MissionRewardManager>.Instance.MissionIdList.Add(achievementClear);

                    Singleton<CharChainManager>.Instance.CurChainCharBaseID = 0;
                    Singleton<CharChainManager>.Instance.CurChainValue      = 0;

                    // SetData takes CurChainPosition before the next line zeroes it, so these two
                    // lines must stay in this order.
                    Singleton<CharChainManager>.Instance.SetData(msg.card_base_id, Singleton<CharChainManager>.Instance.CurChainPosition, true);
                    Singleton<CharChainManager>.Instance.CurChainPosition = 0;

                    // Once every step of the card's chain is done, a second entry with only the
                    // full-completed flag set is queued after the step entry.
                    if (Singleton<CharChainManager>.Instance.IsFullCompleted(msg.card_base_id))
                    {
                        achievementClear                            = new AchievementClear();
                        achievementClear.bCharChainFullCompleted    = true;
                        Singleton<MissionRewardManager>.Instance.MissionIdList.Add(achievementClear);
                    }
                }
            }
        }
    }

    //인연 시퀀스 정보 가져오기 응답
    private void OnRecv_SC_CharacterChainList(SC_CharacterChainList msg, int attachedInfoStartOffset)
    {
        // The manager is cleared first, so the list fully replaces any earlier data.
        Singleton<CharChainManager>.Instance.Clear();

        Int32 iStructSize = CNetConverter.GetSize<BasicCompletedCharChain>();
        for(int i = 0; i < msg.complete_mission_cnt; ++i)
        {
            // Records are fixed-size structs placed one after another in m_RecvBuf. For example,
            // if a struct is 12 bytes, the third record (i = 2) starts at attachedInfoStartOffset
            // + 24.
            BasicCompletedCharChain data = CNetConverter.ByteArrayToObject<BasicCompletedCharChain>(m_RecvBuf, attachedInfoStartOffset + i * iStructSize);
            Singleton<CharChainManager>.Instance.SetData(ref data);
        }
    }

    //조각 모음집 인연 클리어 정보 가져오기
    private void OnRecv_SC_MiniCollection(SC_MiniCollection msg)
    {
        if (msg.error_code == 0)
        {
            // If the popup is not showing, the response is dropped.
            if (CardInfoPopup.Instance != null && CardInfoPopup.Instance.gameObject.activeSelf)
            {
                CardInfoPopup.Instance.m_CharChainPopup.Open(msg);
            }
        }
    }

    //조용한 일상 일상 보상 완료
    private void OnRecv_SC_QuietReward(SC_QuietReward msg)
    {
        PlayerAssetManager.Instance.AssetInfo.QuietDailyLogin = msg.turn;
    }

    //소통방 귓말
    private void OnRecv_SC_System_Channel_Message(SC_System_Channel_Message msg, Int32 attachedInfoStartOffset)
    {
        //아이템
        if (msg.get == (Byte)E_SYSTEM_CHANNEL_MESSAGE_TYPE.ITEM)
        {
            // The header fields are copied over, and the attached BasicItemInfo is read from
            // attachedInfoStartOffset.
            CS_System_Channel_Message_Item reqData          = new CS_System_Channel_Message_Item();

            // The copy length is taken from the received nickname array.
            CNetConverter.ByteCopy(msg.nickname, reqData.nickname, msg.nickname.Length);
            reqData.get                                     = msg.get;
            reqData.get_type                                = msg.get_type;
            reqData.param                                   = msg.param;
            reqData.item                                    = CNetConverter.ByteArrayToObject<BasicItemInfo>(m_RecvBuf, attachedInfoStartOffset);

            SingletonBehaviour<ChatNetworkManager>.Instance.ReqSendMsg(reqData);
        }
        //카드
        else
        {
            // Any get value other than ITEM is treated as a card, with a BasicCardEx payload.
            CS_System_Channel_Message_Card reqData         = new CS_System_Channel_Message_Card();

            CNetConverter.ByteCopy(msg.nickname, reqData.nickname, msg.nickname.Length);
            reqData.get                                     = msg.get;
            reqData.get_type                                = msg.get_type;
            reqData.param                                   = msg.param;
            reqData.item                                    = CNetConverter.ByteArrayToObject<BasicCardEx>(m_RecvBuf, attachedInfoStartOffset);

            SingletonBehaviour<ChatNetworkManager>.Instance.ReqSendMsg(reqData);
        }
    }


    /// <summary>
    /// The wait UI stays on until OnRecv_SC_GuestExistData turns it off.
    /// </summary>
    public void HubGuestBind()
    {
        // 게스트 계정으로 바인딩하는 함수
        TurnOnWaitUI(true);

        guestUid = C2SHubManager.Instance.GuestUID;
        C2SHubManager.Instance.GuestAcquireUid(AcquireUidDone);  
    }
    /// <summary>
    /// Callback from GuestAcquireUid. It ASCII-encodes the hub's candidate UID into new_uid and
    /// asks the server whether data already exists for it.
    /// </summary>
    void AcquireUidDone()
    {
        CS_GuestExistData packet = new CS_GuestExistData();
        byte[] bArr = System.Text.Encoding.ASCII.GetBytes(C2SHubManager.Instance.CandidateUID);
        CNetConverter.ByteCopy(bArr, packet.new_uid, bArr.Length);
        ReqSendMsg(packet);
    }

    /// <summary>
    /// Error 0 shows a choice between the current and the existing nickname. Error 2 binds straight
    /// away with the current data. Error 1 and any other code show the same error notice.
    /// </summary>
    void OnRecv_SC_GuestExistData(SC_GuestExistData msg)
    {
        TurnOnWaitUI(false);

        Debug.Log(String.Format("SC_GuestExistData {0},{1},{2}",msg.error_code, Util.GetStringTrimNull(msg.new_uid),
                                                Util.GetStringTrimNull(msg.exist_nickname)));

        if (msg.error_code == 0)
        {
            // The first button keeps the current account (true), and the second takes the existing
            // data (false).
            MsgBoxManager.Instance.MsgBox2Btn_hub.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_contents_title")
                                                    , SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_contents")
                                                    , string.Format("{0}\n{1}", 
                                                        Util.GetStringTrimNull(PlayerAssetManager.Instance.AssetInfo.NickName), 
                                                        SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_present"))
                                                    , string.Format("{0}\n{1}", 
                                                        Util.GetStringTrimNull(msg.exist_nickname), 
                                                        SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_existing")),
                                                    ()=>GuestBindData(true),
                                                    ()=>GuestBindData(false));
        }

        // 실패시 : 게스트 바인딩 실패
        else if (msg.error_code == 1)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "G_ui_ios_data_error_title_2", "G_ui_ios_data_error_content_2");
        }
        else if (msg.error_code == 2)   // 현재 바인딩 상태임
        {
            GuestBindData(true);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "G_ui_ios_data_error_title_2", "G_ui_ios_data_error_content_2");
        }
    }


    /// <summary>
    /// Stores the choice and starts the hub-side bind, which continues in GuestBindDone.
    /// </summary>
    void GuestBindData(bool useGuest)
    {
        saveUseGuest = useGuest;
        TurnOnWaitUI(true);
        C2SHubManager.Instance.GuestBind(GuestBindDone);
    }

    void GuestBindDone()
    {
        // This runs in two passes. On the first pass the user info is requested, and
        // BindHubUserCallback stores it and calls this method again, which then takes the else
        // branch.
        if (m_jsonBind == null)
            C2SHub2Plugin.C2SHub.plugin.AsyncRequest(
                    "user/me", 
                    "", 
                    gameObject,
                    "BindHubUserCallback");
        else
        {
            TurnOnWaitUI(false);

            CS_GuestBind packet = new CS_GuestBind();
            // int.Parse throws a FormatException if GAME_INDEX is not numeric.
            packet.game_index = System.Int32.Parse(C2SHub2Plugin.C2SHub.GAME_INDEX);
            // A choice of true sends 0 and false sends 1.
            packet.choice_another_account = saveUseGuest ? (byte)0: (byte)1; // 기존 허브 유저 바인딩 루틴
            // Uses the hub UID here, not the candidate UID sent in the existence check.
            byte[] bArr = System.Text.Encoding.ASCII.GetBytes(C2SHubManager.Instance.UID);
            CNetConverter.ByteCopy(bArr, packet.new_uid, bArr.Length);
            ReqSendMsg(packet);
        }
    }



    /// <summary>
    /// On a failed response it clears m_jsonBind so a later attempt fetches again, then hides the
    /// wait UI and shows an error instead of continuing.
    /// </summary>
    void BindHubUserCallback(string strJSON)
    {
        m_jsonBind = new JSONObject(strJSON);
        if (!m_jsonBind.IsErrorCodeSuccess())
        {
            m_jsonBind = null;
            TurnOnWaitUI(false);
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "G_ui_ios_data_error_title_2", "G_ui_ios_data_error_content_2");
            return;
        }
        GuestBindDone();
    }

    void OnRecv_SC_GuestBind(SC_GuestBind msg)
    {
        // Codes 0 and 1 both mark the player as no longer a guest, reinitialise networking, clear
        // flags and return to the login scene, so all data is requested again. Any other code
        // shows a notice.
        if (msg.error_code == 0 || msg.error_code == 1)       // 새로 연동된 계정, 변경 적용 (무조건 모든 정보 재요청)
        {
            PlayerAssetManager.Instance.AssetInfo.IsGuest = false;
            NetworkManager.Instance.Initialize();
            Singleton<FlagManager>.Instance.Clear();
            LoadSceneManager.Instance.LoadScene(eSCENE.LOGIN);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_hub_select_contents_title", "ui_hub_select_contents");
        }
    }
}//ENd of Class NetworkManager
