/*
 * Sends a reward-claim request to the server, with one subclass per mission kind. Each subclass
 * fills its own packet from the arguments it needs and passes it to NetworkManager.ReqSendMsg,
 * while the base version does nothing.
 */
using UnityEngine;

public class MissionRewardMsg : MonoBehaviour
{
    public virtual void SendRewardMsg(int MatchId, int MissionId, int index) { }
}

public class MissionRewardMsgNormal : MissionRewardMsg
{
    /// <summary>
    /// MissionId is ignored here; the claim is keyed by match id and mission index.
    /// </summary>
    public override void SendRewardMsg(int MatchId, int MissionId, int index)
    {
        var _packet = new CS_MissionReward();
        _packet.match_id = MatchId;
        _packet.mission_index = index;
        NetworkManager.Instance.ReqSendMsg(_packet);
    }
}

public class MissionRewardMsgSponsor : MissionRewardMsg
{
    /// <summary>
    /// MatchId is ignored, and the mission id is sent as the sponsor id.
    /// </summary>
    public override void SendRewardMsg(int MatchId, int MissionId, int index)
    {
        var _packet = new CS_SponsorMissionReward();
        _packet.sponsor_id = MissionId;
        _packet.index = index;
        NetworkManager.Instance.ReqSendMsg(_packet);
    }
}

public class MissionRewardMsgChain : MissionRewardMsg
{
    /// <summary>
    /// Only the mission id is sent; the match id and index are ignored.
    /// </summary>
    public override void SendRewardMsg(int MatchId, int MissionId, int index)
    {
        var _packet = new CS_ChainMissionReward();
        _packet.chain_mission_id = MissionId;
        NetworkManager.Instance.ReqSendMsg(_packet);
    }
}
