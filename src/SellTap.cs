/*
 * Manages the selection side of a card-selling screen. A tap on a card in CardListUI puts it into
 * a fixed list of selection slots or takes it out. Selected cards stay packed at the front of the
 * slots, and running totals of expected gold and gp are kept. A slot's SelectNum is its one-based
 * position, which maps a tapped card or slot back to its index. The sell button looks for cards
 * that need a yes/no confirmation before ConfirmSell sends their handles to the server. OnRecvSell
 * handles the reply: it plays the gain display with the totals, clears the slots and reloads the
 * list. Enabling and disabling the object both clear the selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class SellTap : MonoBehaviour
{
    /* メンバ変数 */
    public CardListUI m_CardListUI;

    public GameObject m_NoticeBarObj;
    public UIButton m_SellBtn;
    public UIButton m_ClearBtn;
    public UILabel m_ExpectedGoldLabel;
    public UILabel m_ExpectedGpLabel;
    public List<CardListUIContentCopy> m_ContentList;
    public GetGoldGpDisplayBehaviour m_GetGoldGpDisplay;
    public GameObject m_DefaultGoldDisplayObj;
    public UIButtonMessage m_ScreenCoverBtnMsg;
    public UILabel m_NoticeBarLabel;
    public UILabel m_SellBtnLabel;
    public UILabel m_ClearBtnLabel;

    /// <summary>
    /// Index of the next free slot; because slots stay packed from the front, it is also the number
    /// of filled slots.
    /// </summary>
    private int m_CurIdx;

    /// <summary>
    /// Changed step by step in PutIn and Remove and zeroed in Clear; the properties below keep the
    /// labels in step with the value.
    /// </summary>
    private int m_ExpectedGold;

    private int m_ExpectedGp;

    /* プロパティ */
    public int ExpectedGold
    {
        get { return m_ExpectedGold; }
        set
        {
            m_ExpectedGold = value;
            m_ExpectedGoldLabel.text = UIUtil.ConvertToNumStrWithComma(value);
        }
    }

    public int ExpectedGp
    {
        get { return m_ExpectedGp; }
        set
        {
            m_ExpectedGp = value;
            m_ExpectedGpLabel.text = UIUtil.ConvertToNumStrWithComma(value);
        }
    }

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before the first Start.
    /// </summary>
    public static SellTap Instance { get; private set; }

    /* 関数定義 */
    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        // Rebinds the list's click handler each time the tab is enabled, then starts from an empty
        // selection.
        m_CardListUI.OnClickContentFunc = OnClickListContent;

        Clear(true);

        m_DefaultGoldDisplayObj.SetActive(false);
        
        m_CardListUI.CheckUsingAtFormationAndFavorite(true, null, true);
    }

    /// <summary>
    /// Stops at the first empty slot because filled slots are packed. It breaks after one removal
    /// because Remove shifts later slots down, which would make the loop index skip a card.
    /// </summary>
    public void OnRefreshFavorite()
    {
        for (int i = 0; i < m_ContentList.Count; i++)
        {
            InvenCard cardInfo = m_ContentList[i].CardInfo;
            if (cardInfo == null)
            {
                break;
            }

            // お気に入りにされたカードは選択解除
            if (cardInfo.Favorite == 1)
            {
                Remove(i);
                break;
            }
        }

        m_CardListUI.CheckSelectedAndFavorite(null);
    }

    void Start()
    {
        Instance = this;

        // CSVで対応するのが難しいためにコードに焼いてしまう
        m_NoticeBarLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_sell");
        m_SellBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_menu_sell");
        m_ClearBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_sell_unselect");
    }

    void OnDisable()
    {
        Clear(true);

        m_GetGoldGpDisplay.Stop();
        ScreenCoverOff();

        m_DefaultGoldDisplayObj.SetActive(true);

        // 選択状態をリセット
        m_CardListUI.UncheckAll();
    }

    /// <summary>
    /// Empties every slot, resets the next index, shows the notice bar (which disables both
    /// buttons) and zeroes the totals. isInit is passed through to the buttons' enable call.
    /// </summary>
    void Clear(bool isInit = false)
    {
        foreach(var content in m_ContentList)
        {
            content.Clear(true);
        }

        m_CurIdx = 0;

        SetNoticeBarMode(true, isInit);

        // 計算値のリセット
        ExpectedGold = 0;
        ExpectedGp = 0;
    }

    /* CardListUI関数 */
    void OnClickListContent(CardListUIContent listContent)
    {
        // A card marked IsUsed cannot be selected, but one already selected (SelectNum not 0) can
        // still be deselected.
        if (listContent.IsUsed && listContent.SelectNum == 0)
        {
            return;
        }

        // 選択状態ならば選択解除
        if (listContent.SelectNum != 0)
        {
            // SelectNum is one-based, so subtracting 1 gives the slot index.
            Remove(listContent.SelectNum - 1);
        }
        // 未選択ならば選択
        else
        {
            PutIn(listContent);
        }
    }

    void PutIn(CardListUIContent listContent)
    {
        // プレイヤーの売却禁止
        if (listContent.CardInfo.CharInfo.IsMainCharacter)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_ch_menu_sell_hero_title", "ui_ch_menu_sell_hero", null, null, false);

            return;
        }

        // Once all slots are full, further taps are ignored without a message.
        if (m_CurIdx < m_ContentList.Count)
        {
            // 所持しているセレクトコンテンツに追加
            var content = m_ContentList[m_CurIdx++];
            content.Copy(listContent.CardInfo, false);
            // The post-increment makes SelectNum equal to the new m_CurIdx: the first card goes
            // into slot 0 with SelectNum 1.
            content.SelectNum = m_CurIdx;

            SetNoticeBarMode(false);

            // 計算値の追加
            ExpectedGold += NumValCalculator.CalcGoldPrice(
                                listContent.CardInfo.Lv, listContent.CardInfo.CharInfo, listContent.CardInfo.TotalValue, true
                            );
            // Remove subtracts the same two calculations from the same card fields, so adding and
            // removing a card cancel out.
            ExpectedGp += NumValCalculator.CalcGpPrice(listContent.CardInfo.CharInfo);
        }
    }

    void Remove(int idx)
    {
        // A SelectNum of 0 gives -1 here, which is ignored.
        if (idx < 0)
        {
            return;
        }

        var content = m_ContentList[idx];

        // カードが外されている場合は取り外し処理を行わない
        if (content.CardInfo == null)
        {
            return;
        }

        // 計算値の削除
        ExpectedGold -= NumValCalculator.CalcGoldPrice(
                            content.CardInfo.Lv, content.CardInfo.CharInfo, content.CardInfo.TotalValue, true
                        );
        ExpectedGp -= NumValCalculator.CalcGpPrice(content.CardInfo.CharInfo);

        //  選択解除されたカードを上から詰める
        content.Clear(true);

        // Shifts later cards up one slot. Example: slots A,B,C with index 0 removed. At i=0, B
        // moves into slot 0 with SelectNum 1. At i=1, C moves into slot 1 with SelectNum 2. At i=2
        // the next slot is empty, so m_CurIdx becomes 2.
        for (int i = idx; i < m_ContentList.Count; i++)
        {
            // 最後尾の選択中カードの選択解除時
            if (i + 1 >= m_ContentList.Count || m_ContentList[i + 1].CardInfo == null)
            {
                m_CurIdx = i;

                // Stopping at i 0 means no selected cards remain, so the notice bar returns and
                // the buttons are disabled.
                if (i == 0)
                {
                    SetNoticeBarMode(true);
                }

                break;
            }
            else
            {
                // 詰め作業
                m_ContentList[i].Copy(m_ContentList[i + 1].CardInfo, false);
                m_ContentList[i].SelectNum = i + 1;
                m_ContentList[i + 1].Clear(false);
            }
        }
    }

    void OnClickMatContent(GameObject cotentObj)
    {
        // Taps on a selection slot remove that slot's card, found through its one-based SelectNum.
        Remove(cotentObj.GetComponent<CardListUIContentCopy>().SelectNum - 1);
    }

    void SetNoticeBarMode(bool flag, bool isInit = false)
    {
        // true shows the notice bar and disables the sell and clear buttons; false hides the bar
        // and enables them.
        m_NoticeBarObj.SetActive(flag);

        m_SellBtn.SetEnableWithLabel(!flag, isInit);
        m_ClearBtn.SetEnableWithLabel(!flag, isInit);
    }

    /* ボタン処理 */
    // 売却ボタンが押された
    void OnClickSellBtn()
    {
        // Each card is checked in the order manager, spirit stone, Ch_Value, and sets at most one
        // flag per card.
        bool isSubHero = false;
        bool isManager = false;
        bool isSpiritStone = false;

        foreach (var content in m_ContentList)
        {
            if (content.CardInfo == null)
            {
                continue;
            }

            if (content.CardInfo.CharInfo.Ch_Position.IsManager())
            {
                isManager = true;
            }
            else if (content.CardInfo.HasSpiritStone && !isSpiritStone)
            {
                isSpiritStone = true;
            }
            else if (content.CardInfo.CharInfo.Ch_Value >= 4)
            {
                isSubHero = true;
            }
        }

        if (isSubHero || isManager || isSpiritStone)
        {
            string txtID = string.Empty;
            // The text ID comes from the combination of flags set. Example: manager and spirit
            // stone, without the Ch_Value flag, selects "ui_guide_item_manager_sell_error".
            if (isSubHero && isManager && isSpiritStone)
            {
                txtID = "ui_guide_item_player_manager_sell_error";
            }
            else if (isSubHero && isManager)
            {
                txtID = "ui_guide_player_manager_sell_error";
            }
            else if (isSubHero && isSpiritStone)
            {
                txtID = "ui_guide_item_player_sell_error";
            }
            else if (isManager && isSpiritStone)
            {
                txtID = "ui_guide_item_manager_sell_error";
            }
            else if (isSubHero)
            {
                txtID = "ui_guide_sell_error";
            }
            else if (isManager)
            {
                txtID = "ui_guide_manager_sell_error";
            }
            else if (isSpiritStone)
            {
                txtID = "ui_guide_item_sell_error";
            }

            var txtTitle = "ui_ch_menu_sell";

            // Answering yes runs ConfirmSell; otherwise nothing is sent and the selection is kept.
            MsgBoxManager.Instance.MsgBoxYN.Open(ConfirmSell, txtTitle, txtID, null, null, false);

            return;
        }

        // With no flag set, the sale is requested without confirmation.
        ConfirmSell();
    }

    void ConfirmSell()
    {
        // 売却依頼
        var cs = new CS_SellCard();

        // Handles of filled slots are written in slot order from index 0 of the request array.
        int idx = 0;
        foreach (var content in m_ContentList)
        {
            if (content.CardInfo != null)
            {
                cs.sell_card_handle[idx++] = content.CardInfo.Handle;
            }
        }

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cs);
    }

    // 売却の返信
    public void OnRecvSell()
    {
        // 売却したお金とエナジーの獲得演出
        StartGetGoldGpDisplay(ExpectedGold, ExpectedGp);

        // 売却選択エリアのクリア
        Clear();

        // 売却一覧のカードリストの更新
        m_CardListUI.LoadFromInven(false);
        m_CardListUI.CheckUsingAtFormationAndFavorite(true, null, false);

        // ミッション報酬の表示
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    // クリアボタンが押された
    void OnClickClearBtn()
    {
        Clear();
    }

    void StartGetGoldGpDisplay(int gold, int gp)
    {
        // The screen cover sends taps to OnClickGetGoldGpDisplay on this object. ScreenCoverOff is
        // passed as the display's finish callback, so the cover goes away when the display ends.
        SetScreenCoverClickFunc("OnClickGetGoldGpDisplay");

        m_GetGoldGpDisplay.Open(gold, gp, ScreenCoverOff);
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
        // Clears the target and function name so the cover sends no message while hidden;
        // OnDisable also calls this.
        m_ScreenCoverBtnMsg.target = null;
        m_ScreenCoverBtnMsg.functionName = null;

        m_ScreenCoverBtnMsg.enabled = false;
        m_ScreenCoverBtnMsg.gameObject.SetActive(false);
    }

    // カバー押下イベント
    void OnClickGetGoldGpDisplay()
    {
        m_GetGoldGpDisplay.OnClick();
    }
}
