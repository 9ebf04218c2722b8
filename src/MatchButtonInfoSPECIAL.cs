/*
 * Special-match button: if the main menu already shows special content it fills at once; otherwise
 * it clears the label, hides the guerrilla tween, sets OnRecvInfo as MatchManager's callback and
 * asks the network for a refresh. OnRecvInfo shows the chapter count and plays the guerrilla tween
 * only when one exists.
 */
using UnityEngine;

public class MatchButtonInfoSPECIAL : MatchButtonInfo
{
    public UILabel m_SubTitleLabel;
    public UITweener m_GuerrillaLabelTw;

    public override void Reset()
    {
        if (MenuMain.instance.eGameContent == eCONTENT.SPECIAL)
        {
            OnRecvInfo();
        }
        else
        {
            m_SubTitleLabel.text = string.Empty;
            m_GuerrillaLabelTw.gameObject.SetActive(false);

            Singleton<MatchManager>.Instance.OnRecvSpecialMatchFunc = OnRecvInfo;
            SingletonBehaviour<NetworkManager>.Instance.ReqRefreshSpecialMatch();
        }
    }

    void OnRecvInfo()
    {
        m_SubTitleLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_summary_numhole"), Singleton<MatchManager>.Instance.SpecialMatchChapterCnt);

        bool isExistGuerrilla = Singleton<MatchManager>.Instance.IsExistGuerrilla;
        m_GuerrillaLabelTw.gameObject.SetActive(isExistGuerrilla);
        if (isExistGuerrilla == true)
        {
            m_GuerrillaLabelTw.Play(true);
            m_GuerrillaLabelTw.Reset();
        }
        else
        {
            m_GuerrillaLabelTw.enabled = false;
        }
    }
}
