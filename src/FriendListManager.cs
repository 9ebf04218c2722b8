using System;
using System.Collections.Generic;

/// <summary>
/// The friend list as the server last sent it (SC_Friend, or SC_FriendAndRecommend with the
/// recommended adventurers), the pending request count, the join reward and the last partner.
/// </summary>
public class FriendListManager : Singleton<FriendListManager>
{
    public List<FriendInfo> FriendList { get; private set; }
    public int FriendReqCnt { get; set; }
    public int JoinCount { get; set; }
    public int JoinFP { get; set; }
    public FriendInfo LastPlayedPartner { get; set; }

    Action m_OnResponse;

    private FriendListManager()
    {
        FriendList = new List<FriendInfo>();
    }

    // withRecommend : 추천 친구(모험가)도 함께 요청
    public void ReqFriendList(bool withRecommend, Action onResponse)
    {
        m_OnResponse = onResponse;
        if (withRecommend)
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(new CS_FriendAndRecommend());
        else
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(new CS_Friend());
    }

    public void OnResponse(List<FriendInfo> friendInfos, bool withRecommend)
    {
        FriendList = friendInfos;

        Action onResponse = m_OnResponse;
        m_OnResponse = null;
        if (onResponse != null)
            onResponse();
    }

    public int GetFriendCnt()
    {
        int cnt = 0;
        foreach (FriendInfo info in FriendList)
        {
            if (info.State == FriendInfo.FriendState.ALREADY_FRIEND)
                cnt++;
        }
        return cnt;
    }
}
