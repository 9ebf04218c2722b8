/*
 * Colosseum button: Reset hides rank and time, registers for SC_COLOSSEUM_INFO and sends
 * CS_ColosseumInfo; the reply handler deregisters, stores the data in ColosseumManager and fills
 * both labels.
 */
using UnityEngine;

public class MatchButtonInfoCOLOSSEUM : MatchButtonInfo
{
    public GameObject m_RankObj;

    public UILabel m_RankLabel;
    public UILabel m_RemainTimeLabel;

    public override void Reset()
    {
        m_RankObj.SetActive(false);
        m_RemainTimeLabel.gameObject.SetActive(false);

        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_INFO, this);

        CS_ColosseumInfo sendMsg = new CS_ColosseumInfo();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
    }

    void OnRecv_SC_ColosseumInfo(SC_ColosseumInfo msg, int attachedInfoStartOffset)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_INFO, this);

        Singleton<ColosseumManager>.Instance.SetColosseumInfo(msg, attachedInfoStartOffset);

        // The data is stored before this check, so it is kept even when the labels are gone.
        if (m_RankObj == null || m_RemainTimeLabel == null)
            return;

        m_RankObj.SetActive(true);
        m_RemainTimeLabel.gameObject.SetActive(true);

        int nRankId = Singleton<ColosseumManager>.Instance.Rank;
        // Rank 0 or below shows the unranked text; rank 12 is formatted into ui_arena_ranking.
        m_RankLabel.text = (nRankId > 0) ? string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), nRankId) : SingletonBehaviour<DBManager>.Instance.GetText("ui_main_ranking_0");
        m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime("ui_arena_season_end_time", Singleton<ColosseumManager>.Instance.RemainMinutes);
    }
}
