/*
 * Manages a fixed row of sell slots filled from the stone list. Clicking an unselected stone puts
 * it in the next free slot; clicking a selected stone or its slot takes it out, and later slots
 * shift left. m_CurIdx counts the filled slots, which always sit at the front, and each slotted
 * stone's SelectNum holds its 1-based slot. ExpectedGold is a running total of sale prices.
 * Selling sends every slotted handle, and the reply shows a gold popup behind a full-screen cover,
 * clears the slots and reloads the list.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#region SSSellTab definition
public class SSSellTab : MonoBehaviour
{
    /// <summary>
    /// Count of filled slots, which is also the index of the next free slot.
    /// </summary>
    private int m_CurIdx = 0;

    private int m_ExpectedGold;
    /// <summary>
    /// The setter refreshes the label, so every += and -= below updates the display.
    /// </summary>
    public int ExpectedGold
    {
        get { return m_ExpectedGold; }
        set
        {
            m_ExpectedGold = value;
            m_ExpectedGoldLabel.text = UIUtil.ConvertToNumStrWithComma(value);
        }
    }

    public SpiritStoneListUI m_StoneListUI;
    public GameObject m_NoticeBarObj;

    public UIButton m_SellBtn;
    public UILabel m_ExpectedGoldLabel;
    public UILabel m_SelectedCount;

    public List<SpiritStoneBehaviour> m_ContentList;

    public GetGoldGpDisplayBehaviour m_GetGoldGpDisplay;

    public SpiritStoneBehaviour m_LastSellected;
    public UIButtonMessage m_ScreenCoverBtnMsg;

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it reads null before the first Start.
    /// </summary>
    public static SSSellTab Instance
    {
        get;
        private set;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void OnEnable()
    {
        // Re-registered on each enable. Clear(true) passes isInit through to the sell button.
        m_StoneListUI.OnClickContentFunc = OnClickListContent;

        Clear(true);
        m_StoneListUI.CheckSelectedAndFavorite();

    }

    /// <summary>
    /// Removes at most one favorited stone per call, the first found from the front. The scan stops
    /// at the first empty slot because filled slots are contiguous.
    /// </summary>
    public void OnRefreshFavorite()
    {
        for (int i = 0; i < m_ContentList.Count; ++i)
        {
            var content = m_ContentList[i];
            var item = content.StoneInfo;
            if (item == null) break;

            if (item.Favorite)
            {
                Remove(i);
                break;
            }
        }
        m_StoneListUI.CheckSelectedAndFavorite();
    }
  
   
    private void Start()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Clear(true);
        m_GetGoldGpDisplay.Stop();

        ScreenCoverOff();
        m_StoneListUI.UncheckAll();
    }

    private void Clear(bool isInit = false)
    {
        foreach (var content in m_ContentList)
        {
            content.StoneInfo = null;
        }
        m_CurIdx = 0;
        SetNoticeBarMode(true, isInit);
        ExpectedGold = 0;
        m_SelectedCount.text = string.Empty;
        m_LastSellected.StoneInfo = null;
    }

    private void OnClickListContent(SpiritStoneListUIContent listContent)
    {
        // A stone marked as used that is not in one of these slots is ignored.
        if (listContent.IsUsed && listContent.SelectNum == 0)
            return;

        if (listContent.SelectNum != 0)
            //cancel from list
            Remove(listContent.SelectNum - 1);
        else
            PutIn(listContent);
    }
    /// <summary>
    /// When every slot is full the click is ignored. SelectNum is set after the increment, so the
    /// stone in slot 0 gets 1, which OnClickListContent turns back into index 0.
    /// </summary>
    private void PutIn(SpiritStoneListUIContent listContent)
    {
        if (m_CurIdx < m_ContentList.Count)
        {
            var content = m_ContentList[m_CurIdx++];
            listContent.StoneInfo.SSListRenderData.SelectNum = m_CurIdx;

            content.StoneInfo = listContent.StoneInfo;
            m_LastSellected.StoneInfo = listContent.StoneInfo;

            SetNoticeBarMode(false);
            ExpectedGold += NumValCalculator.CalcSpiritStoneSalePrice(listContent.StoneInfo.Lv, listContent.StoneInfo.ItemInfo);

            m_SelectedCount.text = string.Format(DBManager.Instance.GetText("ui_item_select_sell_total"), m_CurIdx);
        }
    }

    /// <summary>
    ///         cancel from sell
    /// </summary>
    private void Remove(int idx)
    {
        // IndexOf in OnClickMatContent returns -1 for an unknown object, which this ignores.
        if (idx < 0)
            return;

        var content = m_ContentList[idx];
        if (content.StoneInfo == null) return;

        ExpectedGold -= NumValCalculator.CalcSpiritStoneSalePrice(content.StoneInfo.Lv, content.StoneInfo.ItemInfo);

        content.StoneInfo.SSListRenderData.IsUsed = false;
        content.StoneInfo = null;
        // Shifts each later stone one slot left and renumbers it. With A, B, C in slots 0 to 2,
        // removing 0 moves B to slot 0 (SelectNum 1) and C to slot 1 (SelectNum 2), then stops at
        // index 2 with m_CurIdx = 2. Removing the only stone stops at i = 0 and brings back the
        // notice bar.
        for (int i = idx; i < m_ContentList.Count; ++i)
        {
            if (i + 1 >= m_ContentList.Count || m_ContentList[i + 1].StoneInfo == null)
            {
                m_CurIdx = i;
                if (i == 0)
                    SetNoticeBarMode(true);
                break;
            }

            m_ContentList[i].StoneInfo = m_ContentList[i + 1].StoneInfo;
            m_ContentList[i].StoneInfo.SSListRenderData.SelectNum = i + 1;
            m_ContentList[i + 1].StoneInfo = null;
        }

        // The preview shows the stone in the last filled slot.
        if (m_CurIdx != 0)
        {
            m_LastSellected.StoneInfo = m_ContentList[m_CurIdx - 1].StoneInfo;

            m_SelectedCount.text = string.Format(DBManager.Instance.GetText("ui_item_select_sell_total"), m_CurIdx);
        }
        else m_SelectedCount.text = string.Empty;
    }


    void OnClickMatContent(GameObject cotentObj)
    {
        Remove(m_ContentList.IndexOf(cotentObj.GetComponent<SpiritStoneBehaviour>()));
    }

    /// <summary>
    /// true means nothing is selected: the notice shows, the preview clears and the sell button is
    /// disabled. false enables the button.
    /// </summary>
    void SetNoticeBarMode(bool flag, bool isInit = false)
    {
        m_NoticeBarObj.SetActive(flag);
        if (flag)
            m_LastSellected.StoneInfo = null;

        m_SellBtn.SetEnableWithLabel(!flag, isInit);
    }

    void OnClickSellBtn()
    {
        // Reuses the label's text, so the amount in the message already has commas.
        MsgBoxManager.Instance.MsgBoxYN.OpenByFullStrDesc(ConfirmSell, "ui_item_select_sell_check", string.Format(DBManager.Instance.GetText("ui_item_select_sell_caution"), m_ExpectedGoldLabel.text), "ui_item_select_bt_sell");
    }
    void ConfirmSell()
    {
        CS_Item_Sell sendData = new CS_Item_Sell();
        int idx = 0;
        // Handles are packed from index 0 in slot order, and empty slots are skipped.
        foreach (var content in m_ContentList)
        {
            if (content.StoneInfo != null)
                sendData.sell_item_sid[idx++] = content.StoneInfo.Handle;
        }

        NetworkManager.Instance.ReqSendMsg(sendData);
    }

    public void OnRecvSell()
    {
        // The popup gets the total before Clear resets ExpectedGold to 0.
        StartGetGoldDisplay(ExpectedGold);
        Clear();

        m_StoneListUI.LoadFromInven(false);
        m_StoneListUI.CheckUsingSlotAndFavorite(true);
        // 아이템 판매시 그동안 얻은 Item 미션이 있다면, 표시해 준다.
        MissionRewardManager.Instance.ShowMissionRewardPopup();
    }

    void OnClickClearBtn()
    {
        Clear();
    }

    void StartGetGoldDisplay(int gold)
    {
        // While the popup is open, cover clicks go by name to OnClickGetGoldGpDisplay, and
        // ScreenCoverOff runs as the popup's close callback to remove the cover.
        SetScreenCoverClickFunc("OnClickGetGoldGpDisplay");
        m_GetGoldGpDisplay.Open(gold, 0, ScreenCoverOff);
    }

    void SetScreenCoverClickFunc(string funcName)
    {
        m_ScreenCoverBtnMsg.gameObject.SetActive(true);
        m_ScreenCoverBtnMsg.enabled = true;
        m_ScreenCoverBtnMsg.target = gameObject;
        m_ScreenCoverBtnMsg.functionName = funcName;
    }

    void ScreenCoverOff()
    {
        m_ScreenCoverBtnMsg.target = null;
        m_ScreenCoverBtnMsg.functionName = null;
        m_ScreenCoverBtnMsg.enabled = false;
        m_ScreenCoverBtnMsg.gameObject.SetActive(false);
    }

    void OnClickGetGoldGpDisplay()
    {
        m_GetGoldGpDisplay.OnClick();
    }
}
#endregion
