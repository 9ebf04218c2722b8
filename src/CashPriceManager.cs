/*
 * Keeps client-side store state as a singleton. This covers the cash price entries fed in through
 * PutInData, and the id, end time and remaining count of the bonus, monthly and one-year packages.
 * It also holds VIP buy counts, crystal selection ids and gift box status. OpenPackagePopup shows
 * at most one package popup, and only while the main menu exists. OnUpdateGiftBox rebuilds the
 * gift box state from a server message and reloads its popup. Clear resets the package ids, counts
 * and price tables, so PutInData calls after it build the price data from empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashPriceManager : Singleton<CashPriceManager>
{
    public List<BasicCash> PriceInfoList { get { return m_PriceInfoList; } }
    public bool IsPackagePopupOpened { get; set; }				// 패키지 팝업이 열렸는지 체크 (각종 조건이 있어 패키지가 열리지 않을 수 도 있기 때문)
    public byte PrevPlayedMatchType { get; set; }   // 서버에서 오는 PVC/PVN_ONLINE과는 다른 로컬용 값
    public bool IsNeedPackagePopupOpen
    {
        // Since && binds tighter than ||, this reads as "not yet opened AND (bonus valid OR
        // monthly valid)". For example, opened false, bonus id 0 and monthly id 5 with count 1
        // gives true. The one-year fields are not part of this test.
        get { return IsPackagePopupOpened == false && (BonusPackageID != 0 && BonusPackageRemainCnt > 0 || MonthlyPackageID != 0 && MonthlyPackageRemainCnt > 0); }
    }

    public int BonusPackageID { get; set; }
    public System.DateTime BonusPackageEndTime { get; set; }
    public int BonusPackageRemainCnt { get; set; }

    bool m_IsBonusPackageFirstPurchase = false;
    public bool IsBonusPackageFirstPurchase
    {
        get { return m_IsBonusPackageFirstPurchase; }
        // The setter stores the flag and redraws the bonus popup's first-purchase state only when
        // the main menu exists; otherwise the value waits until the popup reads it.
        set
        {
            m_IsBonusPackageFirstPurchase = value;
            if (MenuMain.instance != null)
            {
                MsgBoxBonusPackageExt.RefreshFirstPurchaseSafe(MenuMain.instance.MsgBoxBonusPackage);
            }
        }
    }

    public int MonthlyPackageID { get; set; }
    public System.DateTime MonthlyPackageEndTime { get; set; }
    public int MonthlyPackageRemainCnt{ get; set; }
    
	public int OneYearPackageID { get; set; }
	public System.DateTime OneYearPackageEndTime { get; set; }
	public int OneYearPackageRemainCnt{ get; set; }

    public System.DateTime VipStoreResetTime { get; set; }
    /// <summary>
    /// Keyed by category id and filled through the public getter. GetVipRemainBuyableCnt treats a
    /// missing category as 0 purchases left.
    /// </summary>
    Dictionary<int, int> m_VipRemainBuyableCntDic = new Dictionary<int, int>();
    public Dictionary<int, int> VipRemainBuyableCntDic { get { return m_VipRemainBuyableCntDic; } }

    #region Review

    public int SuperbPackageID_ForReview { get; set; }
    public System.DateTime SuperbPackageEndTime_ForReview { get; set; }
    public int SuperbPackageRemainCnt_ForReview { get; set; }

    public int LegendPackageID_ForReview { get; set; }
    public System.DateTime LegendPackageEndTime_ForReview { get; set; }
    public int LegendPackageRemainCnt_ForReview { get; set; }

    public int DailyPackageID_ForReview { get; set; }

    #endregion

    List<BasicCash> m_PriceInfoList = new List<BasicCash>();
    /// <summary>
    /// The dictionary gives id lookup for GetCashPriceInfo, while m_PriceInfoList keeps the order
    /// in which entries arrived.
    /// </summary>
    Dictionary<int, BasicCash> m_PriceInfoDic = new Dictionary<int, BasicCash>();

    public bool IsGiftBoxInfoValid { get; private set; }
    public int GiftBoxRemainCnt { get; private set; }
    public System.DateTime GiftBoxCooldownTm { get; private set; }

    List<RewardData> m_GiftBoxHistory = new List<RewardData>();
    public List<RewardData> GiftBoxHistory { get { return m_GiftBoxHistory; } }

    CashPriceManager() { }

    /// <summary>
    /// End times, VIP counts, selection ids and gift box state are left as they are here.
    /// </summary>
    public void Clear()
    {
        IsPackagePopupOpened = false;
        PrevPlayedMatchType = 0;
        BonusPackageID = 0;
        BonusPackageRemainCnt = 0;
        MonthlyPackageID = 0;
        MonthlyPackageRemainCnt = 0;
		OneYearPackageID = 0;
		OneYearPackageRemainCnt = 0;

        SuperbPackageID_ForReview = 0;
        SuperbPackageRemainCnt_ForReview = 0;

        LegendPackageID_ForReview = 0;
        LegendPackageRemainCnt_ForReview = 0;

        DailyPackageID_ForReview = 2;

        m_PriceInfoDic.Clear();
        m_PriceInfoList.Clear();
    }

    Dictionary<int, int> m_DicSelectionIDs = new Dictionary<int, int>();
    /// <summary>
    /// A selection id of 0 removes the entry, so GetSelectionID's default of 0 and an explicit
    /// clear look the same. For example, SetSelectionID(7, 3) followed by SetSelectionID(7, 0)
    /// makes GetSelectionID(7) return 0.
    /// </summary>
    public void SetSelectionID(int crystal_id, int selection_id)
    {
        if (selection_id == 0)
        {
            if (m_DicSelectionIDs.ContainsKey(crystal_id))
            {
                m_DicSelectionIDs.Remove(crystal_id);
            }
        }
        else
        {
            m_DicSelectionIDs[crystal_id] = selection_id;
        }
    }
    public int GetSelectionID(int crystal_id)
    {
        int _id;
        return (m_DicSelectionIDs.TryGetValue(crystal_id, out _id)) ? _id : 0;
    }

    /// <summary>
    /// Checks in priority order: one-year, then monthly, then bonus. Only the first package with a
    /// nonzero id and a positive count is shown.
    /// </summary>
    public void OpenPackagePopup()
    {
        if (MenuMain.instance != null)
        {
			if (OneYearPackageID != 0 && OneYearPackageRemainCnt > 0)
			{
				Open1YearPackagePopup();
			}
			else if (MonthlyPackageID != 0 && MonthlyPackageRemainCnt > 0)
			{
				OpenMonthlyPackagePopup();
			}
			else if (BonusPackageID != 0 && BonusPackageRemainCnt > 0)
			{
                OpenBonusPackagePopup();
            }
        }
    }

    /// <summary>
    /// These three openers read MenuMain.instance without a check, so a direct caller must make
    /// sure the main menu exists, as OpenPackagePopup does.
    /// </summary>
    public void OpenMonthlyPackagePopup()
    {
		MsgBoxMonthlyPackageExt.OpenSafe(MenuMain.instance.MsgBoxMonthlyPackage, MonthlyPackageID, MonthlyPackageEndTime);
    }

    public void OpenBonusPackagePopup()
    {
        MsgBoxBonusPackageExt.OpenSafe(MenuMain.instance.MsgBoxBonusPackage, BonusPackageID, BonusPackageEndTime, BonusPackageRemainCnt);
    }

	public void Open1YearPackagePopup()
	{
		MsgBox1YearPackageExt.OpenSafe(MenuMain.instance.MsgBox1YearPackage, OneYearPackageID, OneYearPackageEndTime);
	}

    /// <summary>
    /// A repeated id replaces the dictionary entry, but the list keeps both copies.
    /// </summary>
    public void PutInData(BasicCash data)
    {
        m_PriceInfoDic[(int)data.id] = data;
        m_PriceInfoList.Add(data);
    }

    public BasicCash GetCashPriceInfo(int id)
    {
        BasicCash _info = null;
        m_PriceInfoDic.TryGetValue(id, out _info);
        return _info;
    }

    /// <summary>
    /// The cooldown arrives as seconds remaining and is stored as an absolute local time. The
    /// history is read from the parallel arrays type and value.
    /// </summary>
    public void OnUpdateGiftBox(SC_UpdateGiftBox msg)
    {
        IsGiftBoxInfoValid = true;

        GiftBoxRemainCnt = msg.remain_count;
        GiftBoxCooldownTm = System.DateTime.Now.AddSeconds(msg.remain_second);

        m_GiftBoxHistory.Clear();
        for (int i = 0; i < msg.type.Length; ++i)
        {
            // A zero type ends the history. For example, types {3, 5, 0, 4} yield two entries.
            if (msg.type[i] == 0) break;

            m_GiftBoxHistory.Add(new RewardData((eRewardType)msg.type[i], msg.value[i]));
        }

        // 기프트박스 팝업 갱신
        if (MsgBoxManager.Instance != null)
        {
            MsgBoxManager.Instance.MsgBoxOpenGiftBox.LoadInfo();
        }
    }

    public int GetVipRemainBuyableCnt(int category_id)
    {
        int _cnt;
        return (m_VipRemainBuyableCntDic.TryGetValue(category_id, out _cnt)) ? _cnt : 0;
    }
}
