/*
 * Shows a page of the PVP ranking with the local player's row, plus paging and tab buttons.
 * SetPVPRank draws the page from PVPLeagueManager.PageRanker. Each page or tab button sends a
 * CS_GalaxyRank request with this popup registered for the reply. OnRecv_SC_GalaxyRank stores the
 * reply and calls SetPVPRank again, so the tab comes only from a reply, while the page buttons
 * move nCurrentPage before asking.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class CPVPRankingPopup : MonoBehaviour
{
    public Transform ParentUserRankItem;
    public Transform ParentRankItems;

    public UILabel LabelPage;

    public GameObject GlobalTabBtns;
    public GameObject BtnHighRankBackground;
    public GameObject BtnGlobalRankBackground;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    private int nCurrentPage = 1;
    private int nTotalPage = 0;
    private byte nTabType;

    public void SetPVPRank(int CurPage, int MaxPage, byte TabType)
    {
        nCurrentPage = CurPage;
        nTotalPage = MaxPage;

        nTabType = TabType;

        // The tab buttons exist only on the global server, so their highlight is set only then.
        GlobalTabBtns.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer);
        if (GlobalTabBtns.activeSelf)
        {
            SetRankBtn();
        }

        // Children are looked up as "Item0", "Item1" and so on, each filled from the same index of
        // PageRanker. PageRanker must therefore hold at least as many entries as ParentRankItems
        // has children.
        for (int i = 0; i < ParentRankItems.childCount; i++)
        {
            GameObject RankItem = ParentRankItems.Find(string.Format("Item{0}", i)).Find("PVPRankItem").gameObject;
            RankItem.GetComponent<CPVPRankItem>().SetRankItem(Singleton<PVPLeagueManager>.Instance.PageRanker[i]);
        }

        GameObject UserRankItem = ParentUserRankItem.Find("PVPRankItem").gameObject;
        UserRankItem.GetComponent<CPVPRankItem>().SetRankItemMe();

        LabelPage.text = String.Format("{0} / {1}", CurPage, MaxPage);
    }

    private void SetRankBtn()
    {
        // A tab type matching neither value leaves both backgrounds as they were.
        if (nTabType == (byte)PVP_RANKING_TYPE.REAL_GLOBAL_RANK)
        {
            BtnHighRankBackground.SetActive(true);
            BtnGlobalRankBackground.SetActive(false);
        }
        else if (nTabType == (byte)PVP_RANKING_TYPE.SIMULATED_GLOBAL_RANK)
        {
            BtnHighRankBackground.SetActive(false);
            BtnGlobalRankBackground.SetActive(true);
        }
        
    }

    void LeftPageBtnClick()
    {
        nCurrentPage--;

        // At page 1 the decrement gives 0, which is reset to 1 with no request sent. The right
        // button clamps at nTotalPage the same way.
        if (nCurrentPage < 1)
        {
            nCurrentPage = 1;
            return;
        }

        CS_GalaxyRank msg = new CS_GalaxyRank();
        // The page is sent as a byte, so a page number above 255 wraps.
        msg.page = (byte)nCurrentPage;
        msg.type = nTabType;

        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    void RightPageBtnClick()
    {
        nCurrentPage++;

        if (nCurrentPage > nTotalPage)
        {
            nCurrentPage = nTotalPage;
            return;            
        }

        CS_GalaxyRank msg = new CS_GalaxyRank();
        msg.page = (byte)nCurrentPage;
        msg.type = nTabType;

        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    void HighRankBtnClick()
    {
        OnRankBtnClick((byte)PVP_RANKING_TYPE.REAL_GLOBAL_RANK);
    }

    void GlobalRankBtnClick()
    {
        OnRankBtnClick((byte)PVP_RANKING_TYPE.SIMULATED_GLOBAL_RANK);
    }

    void OnRankBtnClick(byte type)
    {
        // Pressing the current tab does nothing. Another tab requests its first page, and nTabType
        // only changes when the reply arrives.
        if (nTabType == type)
        {
            return;
        }

        CS_GalaxyRank msg = new CS_GalaxyRank();
        msg.page = 1;
        msg.type = type;

        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    private void OnRecv_SC_GalaxyRank(SC_GalaxyRank msg, int attachedInfoStartOffset)
    {
        // Deregistering here pairs with the registration each button makes just before sending its
        // request.
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_RANK, this);
        Singleton<PVPLeagueManager>.Instance.SetCurrentPageRank(msg);

        SetPVPRank(msg.current_page, msg.max_page, msg.type);
    }

    void CloseBtnClick()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void AppBackButtonClick()
    {
        CloseBtnClick();
    }
}
