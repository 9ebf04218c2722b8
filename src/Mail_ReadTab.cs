/*
 * Runs the mail inbox tab: on enable it registers for six mail server replies and requests the
 * mail list, and it rebuilds a draggable list from MailManager's data whenever a load, receive-all
 * or delete-all reply arrives. Clicking a row's body or reward button sends an open or receive
 * request and stores that row in m_CurClickItem. Each single-mail reply is applied only if its
 * handle matches that row. A successful reward reply then shows either a box opening animation or
 * a reward popup, followed by the mission reward popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Mail_ReadTab : MonoBehaviour
{
    public UIDraggablePanel2 m_DragPanel;
    public ShowEffect m_ShowEffect;
    
    /// <summary>
    /// Row whose open, receive or delete reply is awaited. Replies for any other handle are
    /// dropped. It is cleared on a mismatch, a failure, a deletion and every list rebuild.
    /// </summary>
    private MailListItem m_CurClickItem;

    void OnEnable()
    {
        // Empties the panel and forgets any pending row before the new list arrives.
        ClearList();

        // 리시버 등록
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_LOAD, this);
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_OPEN, this);
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_DELETE, this);
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE, this);
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL, this);
        NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_MAIL_DELETE_ALL, this);
        
        // 우편 목록 요청
        ReqMailLoad();
    }

    /// <summary>
    /// Must deregister the same six commands OnEnable registers, so a disabled tab stops taking
    /// mail replies.
    /// </summary>
    void OnDisable()
    {
        // Empties the panel and returns it to its origin, so a re-enabled tab does not keep the
        // old rows or scroll offset.
        m_DragPanel.OnDestroy();
        m_DragPanel.ResetPositionOrigin();
        
        // 리시버 등록해지
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_LOAD, this);
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_OPEN, this);
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_DELETE, this);
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE, this);
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL, this);
        NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MAIL_DELETE_ALL, this);
    }

    #region 메일 불러오기

    /// <summary>
    /// Sends a load request that carries no fields. It is also the close callback of the
    /// expired-mail notice, so the list is fetched again after that notice.
    /// </summary>
    private void ReqMailLoad()
    {
        CS_MailLoad msg = new CS_MailLoad();
        NetworkManager.Instance.ReqSendMsg(msg);
    }

    /// <summary>
    /// The header holds only the count. The nodes follow in RecvBuf as a packed array from
    /// attachedInfoStartOffset, so node i starts at offset + i * structSize; with a 40-byte node, i
    /// = 2 starts 80 bytes in. A count of zero adds an empty list and still rebuilds the panel.
    /// </summary>
    private void OnRecv_SC_MailLoad(SC_MailLoad msg, int attachedInfoStartOffset)
    {
        int structSize = CNetConverter.GetSize<BasicMailListNode>();
        List<MailData> list = new List<MailData>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicMailListNode node = CNetConverter.ByteArrayToObject<BasicMailListNode>(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset + i * structSize);
            list.Add(new MailData(node));
        }
        Singleton<MailManager>.Instance.AddMail(list, true);
        ReloadList();
    }

    #endregion




    private void ClearList()
    {
        m_DragPanel.OnDestroy();
        m_CurClickItem = null;
    }

    /// <summary>
    /// Rebuilds from MailManager.MailList rather than from a reply, so it shows whatever AddMail or
    /// UpdateMail left there. Clearing first also drops m_CurClickItem, so a reply that arrives
    /// after a rebuild is ignored.
    /// </summary>
    private void ReloadList()
    {
        ClearList();
        List<MailData> list = Singleton<MailManager>.Instance.MailList;
        DateTime dt = DateTime.Now;
        // This log and the one after Init stamp the rebuild with the local clock's second and
        // millisecond.
        Debug.Log("Second : " + dt.Second + ", milisecound : " + dt.Millisecond);
        for (int i = 0; i < list.Count; ++i)
        {
            // 데이터 추가
            m_DragPanel.AddDataObject(list[i]);
        }
        // 화면 초기화
        m_DragPanel.ResetPositionOrigin();
        // All data objects are added before Init, which gets no callbacks.
        m_DragPanel.Init(null, null);

        dt = DateTime.Now;
        Debug.Log("Second : " + dt.Second + ", milisecound : " + dt.Millisecond);
    }

    /// <summary>
    /// Linear search of the manager's list by handle; returns the first match, or null if there is
    /// none.
    /// </summary>
    private MailData GetMailData(long handle)
    {
        List<MailData> list = Singleton<MailManager>.Instance.MailList;
        foreach (MailData data in list)
        {
            if (data.Handle == handle)
            {
                return data;
            }
        }

        return null;
    }

    /// <summary>
    /// The row is stored before sending so that OnRecv_SC_MailOpen can match the reply's handle
    /// against it.
    /// </summary>
    public void OnClickMailListItemBody(MailListItem item)
    {
        m_CurClickItem = item;

        // 메일 열기 요청
        CS_MailOpen msg = new CS_MailOpen();
        msg.mail_sid = item.Mail.Handle;
        NetworkManager.Instance.ReqSendMsg(msg);
    }

    /// <summary>
    /// If no row is pending or the handle differs, the pending row is cleared and nothing is shown.
    /// </summary>
    private void OnRecv_SC_MailOpen(SC_MailOpen msg, int attachedInfoStartOffset)
    {
        if (m_CurClickItem == null || m_CurClickItem.Mail.Handle != msg.handle)
        {
            m_CurClickItem = null;
            return;
        }

        // 현재 봉인상태가 미개봉 상태일 경우 읽음/읽음&받음 상태로 변경하여 보여준다.
        if (m_CurClickItem.Mail.SealState == eMailSealState.NEW)
        {
            // A NEW mail with reward type NONE becomes READ_AND_GET, and one with any reward
            // becomes READ. Other seal states are left unchanged.
            m_CurClickItem.Mail.SealState = m_CurClickItem.Mail.RewardType == eRewardType.NONE ? eMailSealState.READ_AND_GET : eMailSealState.READ;
        }
        m_CurClickItem.RefreshInfo();

        // The body is the len_content bytes after the header in RecvBuf, read by
        // Util.GetStringTrimNull. The new-mail count is refreshed after the seal change.
        MsgBoxManager.Instance.MsgBoxOpenMail.Open(m_CurClickItem.Mail, Util.GetStringTrimNull(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset, msg.len_content));
        Singleton<MailManager>.Instance.RefreshNewMailCount();
    }
    #region 메일 삭제
    /// <summary>
    /// A nonzero result or a handle mismatch drops the pending row and shows no notice.
    /// </summary>
    private void OnRecv_SC_MailDelete(SC_MailDelete msg)
    {
        if (msg.result != 0 || m_CurClickItem == null || m_CurClickItem.Mail.Handle != msg.info.handle)
        {
            m_CurClickItem = null;
            return;
        }

        // The server's seal replaces the local one. Only DELETE removes the mail, first from the
        // panel through the MailData found by GetMailData and then from MailManager. Any other
        // seal just redraws the row. The completion notice opens in both cases.
        m_CurClickItem.Mail.SealState = (eMailSealState)msg.info.seal;
        if (m_CurClickItem.Mail.SealState == eMailSealState.DELETE)
        {
            MailData findMail = GetMailData(msg.info.handle);
            if (findMail != null)
            {
                m_DragPanel.RemoveDataObject(findMail);
                m_DragPanel.ForceUpdateCurrentPosition();
            }
            Singleton<MailManager>.Instance.RemoveMail(msg.info.handle);
            m_CurClickItem = null;
        }
        else
        {
            m_CurClickItem.RefreshInfo();
        }
        Singleton<MailManager>.Instance.RefreshNewMailCount();

        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_mail_delete_complete_title", "ui_mail_delete_complete");
    }
    #endregion

    #region 아이템 받기

    /// <summary>
    /// Checks the reward type before sending. Branches that ask for confirmation return and leave
    /// the send to OkMailItemReceive. Reward types without a case, and checks that do not return,
    /// fall through to an immediate send.
    /// </summary>
    public void OnClickMailListItemReceiveBtn(MailListItem item)
    {
        switch (item.Mail.RewardType)
        {
            // CARD: if the lodge-limit box's Open returns true the request stops here; if it
            // returns false the request goes out.
            case eRewardType.CARD:
                {
                    // 카드 수령시 보유카드가 인벤토리 카드보관한도를 초과하면 기능 불가능
                    if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
                    {
                        return;
                    }
                }
                break;

            case eRewardType.BP:
                {
                    // BP: at MaxSpirit already it refuses; if Spirit plus the reward is above the
                    // max it warns of overflow; below the max it asks to confirm. A sum equal to
                    // MaxSpirit matches no branch and sends without a prompt, e.g. Spirit 7,
                    // reward 3, max 10.
                    if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit)
                    {
                        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_mail_item_impossible_title", "ui_mail_item_impossible_bp");
                        return;
                    }
                    else if (item.Mail.RewardCount + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit)
                    {
                        MsgBoxManager.Instance.MsgBoxYN.Open(() =>
                        {
                            OkMailItemReceive(item);
                        },
                            "ui_mail_item_over_title", "ui_mail_item_over_bp");
                        return;
                    }
                    else if (item.Mail.RewardCount + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit < SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit)
                    {
                        MsgBoxManager.Instance.MsgBoxYN.Open(() =>
                        {
                            OkMailItemReceive(item);
                        },
                            "ui_mail_item_use_title", "ui_mail_item_use_bp");
                        return;
                    }
                }
                break;
            case eRewardType.ST:
                // ST always prompts. A sum of 999 or more gives the max-over prompt, a sum at or
                // above MaxStamina gives the over prompt, and anything else gives the use prompt.
                // For example, Stamina 50 plus reward 20 with MaxStamina 60 gives 70, which takes
                // the over prompt.
                int resultST = item.Mail.RewardCount + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina;
                if (resultST >= 999)
                {
                    MsgBoxManager.Instance.MsgBoxYN.Open(() =>
                    {
                        OkMailItemReceive(item);
                    },
                       "ui_mail_item_max_over_title", "ui_mail_item_max_over_st");
                    return;
                }
                else if (resultST >= SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina)
                {
                    MsgBoxManager.Instance.MsgBoxYN.Open(() =>
                    {
                        OkMailItemReceive(item);
                    },
                        "ui_mail_item_over_title", "ui_mail_item_over_st");
                    return;
                }
                else if (resultST < SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina)
                {
                    MsgBoxManager.Instance.MsgBoxYN.Open(() =>
                    {
                        OkMailItemReceive(item);
                    },
                        "ui_mail_item_use_title", "ui_mail_item_use_st");
                    return;
                }
                break;
        }
        // Reached only when no prompt was shown; it sends the same request that OkMailItemReceive
        // sends after a confirmation.
        m_CurClickItem = item;

        // 메일 수령 요청
        CS_MailItemReceive msg = new CS_MailItemReceive();
        msg.mail_sid = item.Mail.Handle;
        NetworkManager.Instance.ReqSendMsg(msg);
    }

    /// <summary>
    /// Confirmation callback: stores the row so the reply can be matched, then sends the receive
    /// request.
    /// </summary>
    private void OkMailItemReceive(MailListItem item)
    {
        m_CurClickItem = item;

        // 메일 수령 요청
        CS_MailItemReceive msg = new CS_MailItemReceive();
        msg.mail_sid = item.Mail.Handle;
        NetworkManager.Instance.ReqSendMsg(msg);
    }

    private void OnRecv_SC_MailItemReceive(SC_MailItemReceive msg)
    {
        // On failure or mismatch, only NOT_EXISTS_MAIL and ERROR show a notice. NOT_EXISTS_MAIL
        // reloads the list when its notice closes. Any other result, or a mismatch, is dropped
        // silently.
        if (msg.result != (int)MailItemReceiveResult.SUCCESS || m_CurClickItem == null || m_CurClickItem.Mail.Handle != msg.info.handle)
        {
            if(msg.result == (int)MailItemReceiveResult.NOT_EXISTS_MAIL)
            {
                // 읽음 유지기간 경과로 메일이 강제 삭제되었습니다.

                MsgBoxManager.Instance.MsgBoxNotice.Open(ReqMailLoad, "ui_mail_remain_time_over_title", "ui_mail_remain_time_over", isCallFuncWhenClose: true);
            }
            else if (msg.result == (int)MailItemReceiveResult.ERROR)
            {
                // 정보전달에 실패했습니다. 다시 시도해주시기 바랍니다.

                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_mail_exp_error_title", "ui_mail_exp_error");
            }
            m_CurClickItem = null;
            return;
        }

        // The seal comes from the reply, and the row and new-mail count are refreshed before any
        // popup.
        m_CurClickItem.Mail.SealState = (eMailSealState)msg.info.seal;
        m_CurClickItem.RefreshInfo();
        Singleton<MailManager>.Instance.RefreshNewMailCount();

        // 수신했을때 수령 정보가 없으면 팝업을 띄우지 않는다.
        if (msg.v[0] == 0 && msg.v[1] == 0 && msg.v[2] == 0)
        {
            return;
        }

        // 랜덤박스 수령 시 연출 표시
        if (msg.v[0] == (byte)eRewardType.CARDBOX
                || msg.v[0] == (byte)eRewardType.ITEMBOX)
        {
            // For a box with m_ShowEffect set, the card or stone animation runs and the mission
            // reward popup waits for its callback. The early return skips the final popup call. If
            // m_ShowEffect is null, control falls to the block below and the random box popup
            // opens instead.
            if (m_ShowEffect != null)
            {
                Action func = () =>
                {
                    Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
                };
                if (msg.v[0] == (byte)eRewardType.CARDBOX)
                {
                    // The animated card is built from the id in v[1]; its other constructor
                    // arguments are fixed.
                    m_ShowEffect.StartCardAni(new InvenCard(0, msg.v[1], 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0), func);
                }
                else if (msg.v[0] == (byte)eRewardType.ITEMBOX)
                {
                    m_ShowEffect.StartStoneAni(SingletonBehaviour<DBManager>.Instance.GetItem(msg.v[1]), func);
                }

                return;
            }
        }
        // 그 외에는 수령 결과로 팝업 표시
        else
        {
            // A non-box reward is mapped to a mission reward type and shown only while
            // MenuMain.instance exists.
            eMissionRewardType missionRewardType = Util.GetMissionRewardType((eRewardType)msg.v[0]);
            if (MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxReward.OpenMissionReward(missionRewardType, msg.v[1]); // 미션 보상
            }
        }
        // 랜덤박스는 수령 받은 정보로 팝업이 추가로 표시
        {
            // Runs for every reward that gets here, but only acts on a box when m_ShowEffect was
            // null.
            if (msg.v[0] == (byte)eRewardType.CARDBOX
               || msg.v[0] == (byte)eRewardType.ITEMBOX)
            {
                MsgBoxManager.Instance.MsgBoxReward.OpenMailRandomBox(msg.v[0], msg.v[1]);
            }
        }

        // Runs last for every non-empty reward that did not take the animation path.
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }
    #endregion

    private void OnClickCloseBtn()
    {
        MenuMain.instance.onGotoBack();
    }

    /// <summary>
    /// Receive-all has no local checks or confirmation; the reply carries one BasicMailUpdate per
    /// changed mail.
    /// </summary>
    private void OnClickReceiveAllBtn()
    {
        CS_MailItemReceiveAll msg = new CS_MailItemReceiveAll();
        NetworkManager.Instance.ReqSendMsg(msg);
    }
    
    private void OnClickDeleteAllBtn()
    {
        // Delete-all asks first; SendMailDeleteAllMsg runs only on yes.
        MsgBoxManager.Instance.MsgBoxYN.Open(SendMailDeleteAllMsg, "ui_mail_mail_delete", "ui_mail_item_delete");
    }
    
    private void SendMailDeleteAllMsg()
    {
        CS_MailDeleteAll msg = new CS_MailDeleteAll();
        NetworkManager.Instance.ReqSendMsg(msg);
    }

    /// <summary>
    /// Reads count update records from attachedInfoStartOffset with the same stride rule as the
    /// load reply. It then rebuilds the whole panel rather than single rows. The notice's close
    /// callback shows the mission reward popup.
    /// </summary>
    void OnRecv_SC_MailItemReceiveAll(SC_MailItemReceiveAll msg, int attachedInfoStartOffset)
    {
        int structSize = CNetConverter.GetSize<BasicMailUpdate>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicMailUpdate node = CNetConverter.ByteArrayToObject<BasicMailUpdate>(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset + i * structSize);
            Singleton<MailManager>.Instance.UpdateMail(node);
        }
        ReloadList();
        Singleton<MailManager>.Instance.RefreshNewMailCount();

        MsgBoxManager.Instance.MsgBoxNotice.Open(OkMailItemReceiveAllBox, "ui_mail_get_complete", "ui_mail_all_get_complete");
    }
    
    private void OkMailItemReceiveAllBox()
    {
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    /// <summary>
    /// Same parsing and rebuild as receive-all, but this notice has no close callback.
    /// </summary>
    void OnRecv_SC_MailDeleteAll(SC_MailDeleteAll msg, int attachedInfoStartOffset)
    {
        int structSize = CNetConverter.GetSize<BasicMailUpdate>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicMailUpdate node = CNetConverter.ByteArrayToObject<BasicMailUpdate>(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset + i * structSize);
            Singleton<MailManager>.Instance.UpdateMail(node);
        }
        ReloadList();
        Singleton<MailManager>.Instance.RefreshNewMailCount();

        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_mail_delete_complete", "ui_mail_all_delete_complete");
    }
}
