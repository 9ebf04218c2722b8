/*
 * Opens and closes the all-star room panel and starts the formation in one of two modes. Create
 * mode opens at once with an empty formation. Join mode sends an enter-room request first and
 * opens only when the reply arrives, rebuilding the formation from slot records that follow the
 * reply in the receive buffer. Open and Close play the same tweens forward or backward, and the
 * first come-out object deactivates the panel when its close ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllStarRoomPanel : MonoBehaviour
{
    public List<SimpleComeOutBehaviour> m_ComeOutObjList;
    public List<TweenAlpha> m_TwAlphaObjList;
    public AllStarFormation m_Formation;

    private bool m_IsInit = false;
    /// <summary>
    /// Kept from OpenForJoinRoom, which reads .Value, so the argument there must hold a value.
    /// </summary>
    private BasicAllStarRoomInfo? m_RoomInfo = null;
    
    /// <summary>
    /// Hooks the close callback only once, however often the panel opens or closes.
    /// </summary>
    private void Init()
    {
        if (!m_IsInit)
        {
            m_ComeOutObjList[0].OnEndCloseFunc = () => gameObject.SetActive(false);
            m_IsInit = true;
        }
    }

    public void OpenForJoinRoom(BasicAllStarRoomInfo? roomInfo)
    {
        Init();
        m_RoomInfo = roomInfo;
        // The handler is registered before the request is sent, so it is in place when the reply
        // comes.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ENTER_ROOM, this);
        CS_EnterRoom msg = new CS_EnterRoom();
        msg.room_sid = roomInfo.Value.room_sid;
        msg.flag = 0;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    public void OpenForCreateRoom(int matchID, int raidLv, bool isHero)
    {
        Init();

        Open();

        // Order matters: the formation and match are set before the state, because OnChangeState
        // reads the match.
        m_Formation.Load(new TeamFormation());
        m_Formation.SetMatchAndFriend(matchID, raidLv, isHero);
        m_Formation.CurState = AllStarFormation.AllStarFormationState.CREATE;
    }

    void OnRecv_SC_EnterRoom(SC_EnterRoom msg, int attachedInfoStartOffset)
    {
        // A non-zero flag returns early, leaving the handler registered and the panel unopened.
        if (msg.flag != 0x00)
        {
            return;
        }

        TeamFormation formInfo = new TeamFormation();
        // Slot records have a fixed size and follow one another; for example, record 2 starts at
        // the offset plus twice that size.
        int slotOffset = CNetConverter.GetSize<BasicAllStarSlotInfo>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicAllStarSlotInfo bansInfo = CNetConverter.ByteArrayToObject<BasicAllStarSlotInfo>(SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset + i * slotOffset);
            formInfo.SetCardFromBasicAllStarSlotInfo(bansInfo);
        }

        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ENTER_ROOM, this);
        Open();

        m_Formation.Load(formInfo);
        // The room reply is assigned before the state, because it sets the match that the JOIN
        // title needs.
        m_Formation.EnterRoomInfo = msg;
        m_Formation.CurState = AllStarFormation.AllStarFormationState.JOIN;
    }

    void Open()
    {
        gameObject.SetActive(true);

        foreach(SimpleComeOutBehaviour comeObj in m_ComeOutObjList)
        {
            comeObj.setOpen();
        }
        foreach(TweenAlpha twObj in m_TwAlphaObjList)
        {
            twObj.Play(true);
            twObj.Reset();
        }
        TweenPosition sideListTw = m_Formation.m_CardListUI.GetComponent<TweenPosition>();
        sideListTw.Play(true);
        sideListTw.Reset();
    }

    public void Close()
    {
        // Init runs here too, so a close before any open still deactivates the panel at the end.
        Init();

        foreach (SimpleComeOutBehaviour comeObj in m_ComeOutObjList)
        {
            comeObj.setClose();
        }
        foreach (TweenAlpha twObj in m_TwAlphaObjList)
        {
            twObj.Play(false);
            twObj.Reset();
        }
        TweenPosition sideListTw = m_Formation.m_CardListUI.GetComponent<TweenPosition>();
        sideListTw.Play(false);
        sideListTw.Reset();
    }
}
