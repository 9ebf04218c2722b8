/*
 * Shows spirit stones as a paged, sortable and filterable list spread over a fixed set of content
 * slots. LoadFromInven copies the inventory into a cache, the current filter builds a filtered
 * list from that cache, and SortList orders the filtered list with the comparison for the chosen
 * category. SortList then sets CurPage, whose setter clamps the page and calls Render to fill each
 * slot. If the inventory is not loaded yet, Init sends an item-list request and Update polls until
 * it is loaded. The Check methods mark used and deployed flags on each cached stone for other
 * screens, and the sort category and direction are kept in static fields between instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpiritStoneListUI : MonoBehaviour
{
    /// <summary>
    /// Each name must match a child object under the sort option list. Start looks up
    /// "&lt;NAME&gt;/Label" for each one, and OnClickSortOptionBtn parses the clicked button's name
    /// back into this enum.
    /// </summary>
    public enum eSortCategory
    {
        ELEMENT = 1,
        LV,
        GRADE,
        VALUE,
        GET,
        ZODIAC,
    }

    /// <summary>
    /// The values 1 and -1 multiply comparison results, so negating a value reverses the sort
    /// order.
    /// </summary>
    public enum eSortType
    {
        HIGH = 1,
        LOW = -1,
    }

    /// <summary>
    /// MN selects stones attached to a card. Every other value selects unattached stones, either
    /// all of them or only those of one element.
    /// </summary>
    public enum eFilterCategory
    {
        All = 0,
        Fire,
        Electric,
        Wind,
        Light,
        Darkness,
        MN,
    }

    /// <summary>
    /// The number of slots sets how many stones fit on a page.
    /// </summary>
    public List<SpiritStoneListUIContent> m_StoneContentList;
    public GameObject m_SortOptionListObj;
    public UIButton m_SortCategoryBtn;
    public UIButton m_SortTypeBtn;
    public UISprite m_SortTypeBtnHighLowIcon;
    public UILabel m_StoneCntLabel;

    public UICheckbox m_AllFilterBtn;
    public UICheckbox m_FireFilterBtn;
    public UICheckbox m_WindFilterBtn;
    public UICheckbox m_ElectricFilterBtn;
    public UICheckbox m_LightFilterBtn;
    public UICheckbox m_DarknessFilterBtn;
    public UICheckbox m_MnFilterBtn;

    public UILabel m_PageLabel;
    public UIButton m_PrevBtn;
    public UIButton m_NextBtn;
    public UIDraggablePanel m_ScrollPanel;

    private static Color m_SelectedCategoryColor = new Color(0.30588236f, 0.8235294f, 0.99607843f);

    /// <summary>
    /// Set by CheckEnchantableAndEquipable. When it is not nothing, element sorting puts stones of
    /// this element first.
    /// </summary>
    private eChElement m_CallerElement;

    /// <summary>
    /// m_CachedStoneList is a snapshot of every inventory stone. m_FilterdStoneList is the filtered
    /// subset that gets sorted and paged.
    /// </summary>
    private List<SpiritStone> m_CachedStoneList = new List<SpiritStone>();
    private List<SpiritStone> m_FilterdStoneList = new List<SpiritStone>();

    public int CurPage
    {
        get
        {
            return m_CurPage;
        }
        // Clamps the value to the range 1 to MaxPage, toggles the prev and next buttons, and
        // re-renders. Assigning the same value still re-renders. For example, with MaxPage 3,
        // assigning 5 stores 3 and assigning 0 stores 1.
        private set
        {
            var max = MaxPage;
            m_CurPage = Mathf.Min(max, value);
            m_CurPage = Mathf.Max(1, m_CurPage);

            m_PrevBtn.SetEnableWithOtherWidgets(m_CurPage > 1, true);
            m_NextBtn.SetEnableWithOtherWidgets(m_CurPage < max, true);

            Render();
        }
    }
    private int m_CurPage = 1;

    public int MaxPage
    {
        get
        {
            // An empty list still counts as one page. For example, 25 stones in 10 slots gives
            // CeilToInt(2.5), which is 3 pages.
            return Mathf.CeilToInt((float)(m_FilterdStoneList.Count == 0 ? 1 : m_FilterdStoneList.Count) / CntPerPage);
        }
    }

    private int StartIdx
    {
        get
        {
            return (CurPage - 1) * CntPerPage;
        }
    }

    public int CntPerPage
    {
        get
        {
            return m_StoneContentList.Count;
        }
    }

    public eSortCategory SortCategory
    {
        get
        {
            return m_SortCategory;
        }
    }

    /// <summary>
    /// Both fields start from the statics, so a new list opens with the last chosen category and
    /// direction. The defaults are VALUE and HIGH.
    /// </summary>
    private eSortCategory m_SortCategory = m_PrevSortCategory;
    private eSortType m_SortType = m_PrevSortType;

    private static eSortCategory m_PrevSortCategory = eSortCategory.VALUE;
    private static eSortType m_PrevSortType = eSortType.HIGH;

    private Dictionary<eSortCategory, Comparison<SpiritStone>> m_SortFuncDic = new Dictionary<eSortCategory, Comparison<SpiritStone>>();
    private Dictionary<eSortType, string> m_SortTypeBtnSprDic = new Dictionary<eSortType, string>();
    private Dictionary<eSortCategory, string> m_SortCategoryStrDic = new Dictionary<eSortCategory, string>();

    /// <summary>
    /// Fills the comparison table and the direction sprite table. The category label table is
    /// filled later by InitSortDic.
    /// </summary>
    public SpiritStoneListUI()
    {
        m_SortFuncDic.Add(eSortCategory.ELEMENT, SortByElement);
        m_SortFuncDic.Add(eSortCategory.LV, SortByLv);
        m_SortFuncDic.Add(eSortCategory.VALUE, SortByValue);
        m_SortFuncDic.Add(eSortCategory.GRADE, SortByGrade);
        m_SortFuncDic.Add(eSortCategory.GET, SortByGet);
        m_SortFuncDic.Add(eSortCategory.ZODIAC, SortByZodiac);

        m_SortTypeBtnSprDic.Add(eSortType.HIGH, "thumb_listBox_alignUp");
        m_SortTypeBtnSprDic.Add(eSortType.LOW, "thumb_listBox_alignDown");
    }

    private void InitSortDic()
    {
        // The table is filled only while it is empty, so repeated calls from Start and
        // RefreshSortCategoryBtn add nothing twice.
        if (m_SortCategoryStrDic.Count == 0)
        {
            m_SortCategoryStrDic.Add(eSortCategory.ELEMENT, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_attribute"));
            m_SortCategoryStrDic.Add(eSortCategory.LV, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_enchant"));
            // VALUE has no text. RefreshSortCategoryBtn shows a Stars object for this category
            // instead.
            m_SortCategoryStrDic.Add(eSortCategory.VALUE, string.Empty);
            m_SortCategoryStrDic.Add(eSortCategory.GRADE, SingletonBehaviour<DBManager>.Instance.GetText("ui_advice_spirit_grade_title"));
            m_SortCategoryStrDic.Add(eSortCategory.GET, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_get"));
            m_SortCategoryStrDic.Add(eSortCategory.ZODIAC, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_zodiac"));
        }
    }

    /// <summary>
    /// Sets the sort list labels, routes content clicks and drag events to this object, and then
    /// runs Init.
    /// </summary>
    public void Start()
    {
        InitSortDic();

        var listBox = m_SortOptionListObj.transform.FindChild("ListBox");
        listBox.FindChild("TitleLabel").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array");

        foreach (eSortCategory category in Enum.GetValues(typeof(eSortCategory)))
        {
            var lbl = listBox.FindChild(category.ToString() + "/Label").GetComponent<UILabel>();
            if (lbl != null)
            {
                lbl.text = m_SortCategoryStrDic[category];
            }
        }

        foreach (var content in m_StoneContentList)
        {
            // Pointing each slot's button message at this object makes clicks arrive in
            // OnClickContent with the clicked slot.
            content.GetComponent<UIButtonMessage>().target = gameObject;
        }

        m_ScrollPanel.onDragFinished = OnDragFinished;
        // Once the page-change fade finishes, the panel is moved back to its origin.
        m_ScrollPanel.GetComponent<TweenAlpha>().onFinished = tween => { m_ScrollPanel.ResetPositionOrigin(); };

        Init();
    }

    public bool IsLoaded { get; private set; }
    public bool IsStarted { get; private set; }
    public eFilterCategory CurFilterCategory { get; private set; }

    /// <summary>
    /// When the inventory is not loaded, the list stays empty until Update sees IsInit become true
    /// after the request.
    /// </summary>
    public void Init()
    {
        IsStarted = true;
        RefreshSortCategoryBtn();
        RefreshSortTypeBtn();

        if (!Singleton<SpiritStoneInventory>.Instance.IsInit)
        {
            isWaitMsg = true;

            var checkPacket = new CS_Item_List();
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(checkPacket);
        }
        else
        {
            LoadFromInven();
        }
    }

    /// <summary>
    /// Callers set these hooks. They are read only here, by OnClickContent and SortList.
    /// </summary>
    public Action<SpiritStoneListUIContent> OnClickContentFunc { private get; set; }
    public Action<eSortCategory> OnSortFunc { private get; set; }

    bool isWaitMsg = false;

    /// <summary>
    /// Polls each frame while a load is pending. When the inventory is ready, it loads the list
    /// once and refreshes favorites on each active tab.
    /// </summary>
    void Update()
    {
        if (isWaitMsg)
        {
            if (Singleton<SpiritStoneInventory>.Instance.IsInit)
            {
                isWaitMsg = false;
                LoadFromInven();

                if (SSSellTab.Instance != null && SSSellTab.Instance.gameObject.activeSelf)
                {
                    SSSellTab.Instance.OnRefreshFavorite();
                }

                if (SSCombineTab.Instance != null && SSCombineTab.Instance.gameObject.activeSelf)
                {
                    SSCombineTab.Instance.OnRefreshFavorite();
                }

                if (SSEnchantTab.Instance != null && SSEnchantTab.Instance.gameObject.activeSelf)
                {
                    SSEnchantTab.Instance.OnRefreshFavorite();
                }
            }
        }
    }

    /// <summary>
    /// A horizontal drag of more than 50 units turns the page: dragging left (negative x) goes to
    /// the next page, and dragging right goes back. If the move is too short or no page lies that
    /// way, the panel snaps back. For example, dif.x of -80 on page 1 of 3 moves to page 2.
    /// </summary>
    private void OnDragFinished()
    {
        var dif = m_ScrollPanel.transform.localPosition - m_ScrollPanel.OriginPos;

        if (Mathf.Abs(dif.x) > 50)
        {
            if (dif.x < 0)
            {
                if (CurPage < MaxPage)
                {
                    OnClickNextBtn();
                    return;
                }
            }
            else
            {
                if (CurPage > 1)
                {
                    OnClickPrevBtn();
                    return;
                }
            }
        }

        m_ScrollPanel.ResetPositionOrigin();
    }

    /// <summary>
    /// Slot i shows the filtered stone at StartIdx + i, or null past the end. For example, on page
    /// 3 with 10 slots and 25 stones, slots 0 to 4 show stones 20 to 24 and slots 5 to 9 are
    /// cleared.
    /// </summary>
    public void Render(bool bIncludePage = true)
    {
        var startIdx = StartIdx;
        var curIdx = 0;

        for (var i = 0; i < CntPerPage; i++)
        {
            curIdx = startIdx + i;
            var stone = m_FilterdStoneList.Count > curIdx ? m_FilterdStoneList[curIdx] : null;
            m_StoneContentList[i].Render(stone);
        }

        if (bIncludePage)
        {
            m_PageLabel.text = string.Format("{0} / {1}", CurPage, MaxPage);
        }
    }

    private void OnClickPrevBtn()
    {
        OnChangePage(-1);
    }

    private void OnClickNextBtn()
    {
        OnChangePage(1);
    }

    /// <summary>
    /// The setter may clamp the new value, so the slide animation plays only if the page really
    /// changed.
    /// </summary>
    private void OnChangePage(int diff)
    {
        var prevPage = CurPage;
        CurPage += diff;

        if (prevPage != CurPage)
        {
            var posTween = m_ScrollPanel.GetComponent<TweenPosition>();
            var alphaTween = m_ScrollPanel.GetComponent<TweenAlpha>();

            var originPosX = Mathf.Abs(posTween.from.x);
            // The start offset keeps its size but takes the sign of the direction, so next slides
            // in from one side and prev from the other.
            posTween.from.x = originPosX * diff;
            posTween.Play(true);
            posTween.Reset();
            alphaTween.Play(true);
            alphaTween.Reset();
        }
    }

    /// <summary>
    /// Clear runs first, and the inventory values are then copied into a new cache. RefreshFilter
    /// reapplies the current filter category and sorts, and the count label is updated after that.
    /// </summary>
    public void LoadFromInven(bool bResetPage = true)
    {
        Clear();

        m_CachedStoneList = new List<SpiritStone>(Singleton<SpiritStoneInventory>.Instance.SpiritStones.Values);
        RefreshFilter(bResetPage);
        m_StoneCntLabel.text = Singleton<SpiritStoneInventory>.Instance.SpiritStoneCntStr;

        IsLoaded = true;
    }

    /// <summary>
    /// A stone becomes used if it is a favorite or deployed on a card. Otherwise secondFunc
    /// decides, when given. When bSortListAfterRefresh is true, IsImmediatelyApply stays false
    /// during the pass and is set true after sorting, which happens without notifying OnSortFunc
    /// and resets to page 1.
    /// </summary>
    public void CheckUsingSlotAndFavorite(bool bRefresh = false, Func<SpiritStone, bool> secondFunc = null, bool bSortListAfterRefresh = true)
    {
        if (bSortListAfterRefresh)
        {
            SpiritStoneListUIContentData.IsImmediatelyApply = false;
        }

        m_CachedStoneList.ForEach((c) =>
        {
            c.SSListRenderData.IsDeployed = c.CardInfo != null;
            c.SSListRenderData.IsUsed = false;
            if (!c.SSListRenderData.IsUsed || bRefresh)
            {
                c.SSListRenderData.IsUsed = c.Favorite || c.SSListRenderData.IsDeployed;
            }

            if (!c.SSListRenderData.IsUsed && secondFunc != null)
            {
                c.SSListRenderData.IsUsed = secondFunc(c);
            }
        });

        if (bSortListAfterRefresh)
        {
            SortList(false);
            SpiritStoneListUIContentData.IsImmediatelyApply = true;
        }
    }

    /// <summary>
    /// Like CheckUsingSlotAndFavorite, but a stone with a nonzero SelectNum also counts as used. It
    /// does not sort or re-render.
    /// </summary>
    public void CheckSelectedAndFavorite(Func<SpiritStone, bool> secondFunc = null)
    {
        m_CachedStoneList.ForEach((c) =>
        {
            c.SSListRenderData.IsDeployed = c.CardInfo != null;
            c.SSListRenderData.IsUsed = c.SSListRenderData.IsDeployed || c.Favorite || c.SSListRenderData.SelectNum != 0 ;

            if (!c.SSListRenderData.IsUsed && secondFunc != null)
            {
                c.SSListRenderData.IsUsed = secondFunc(c);
            }
        });
    }

    /// <summary>
    /// With a card, the list switches to element sorting, saves the previous category, checks the
    /// All filter, and takes the element at slotIdx + 1 of the card's character. slotIdx must have
    /// a value in that case. For example, with 3 elements, slotIdx 1 reads index 2, while slotIdx 2
    /// gives nothing. Undeployed stones of another element are then marked used.
    /// </summary>
    public void CheckEnchantableAndEquipable(bool bRefresh = false, InvenCard cardInfo = null, int? slotIdx = null)
    {
        m_CallerElement = eChElement.nothing;

        if (cardInfo == null)
        {
            m_CallerElement = eChElement.nothing;
        }
        else
        {
            m_PrevSortCategory = m_SortCategory;
            m_SortCategory = eSortCategory.ELEMENT;
            m_AllFilterBtn.isChecked = true;

            RefreshSortCategoryBtn();

            var slotChangeTime = slotIdx.Value;
            if (cardInfo.CharInfo.Ch_Elements.Count <= slotChangeTime + 1)
            {
                m_CallerElement = eChElement.nothing;
            }
            else
            {
                m_CallerElement = cardInfo.CharInfo.Ch_Elements[slotChangeTime + 1];
            }
        }

        m_CachedStoneList.ForEach((c) =>
                {
            if (cardInfo == null)
            {
				c.SSListRenderData.IsDeployed = c.CardInfo!=null;
				c.SSListRenderData.IsUsed = false;
            }
            else
            {
                c.SSListRenderData.IsDeployed = c.CardInfo!=null;
                c.SSListRenderData.IsUsed = c.SSListRenderData.IsDeployed;
                if (!c.SSListRenderData.IsUsed)
                {
                    c.SSListRenderData.IsUsed = m_CallerElement != eChElement.nothing
                                                && m_CallerElement != c.ItemInfo.It_Element;
                }
            }
        });

        // bRefresh is passed as the page reset flag: true returns to page 1, and false keeps the
        // current page.
        SortList(false, bRefresh);
    }

    #region 정렬 관련 메서드
    /// <summary>
    /// The larger value sorts first under HIGH, and the result is negated under LOW. For example,
    /// a=5 and b=3 gives -1 (a first) under HIGH and 1 under LOW.
    /// </summary>
    private int Compare(int a, int b, eSortType? sortType = null)
    {
        if (sortType == null)
            sortType = m_SortType;

        return a == b ? 0 : (a > b ? -1 : 1) * (int)sortType;
    }

    /// <summary>
    /// Compares position by position, and the first difference decides. b is indexed with a's
    /// length, so both arrays must be the same length.
    /// </summary>
    private int Compare(int[] a, int[] b, eSortType? sortType = null)
    {
        if (sortType == null)
            sortType = m_SortType;
        for (int i = 0; i < a.Length; i++)
        {
            var retVal = Compare(a[i], b[i], sortType);
            if (retVal != 0)
            {
                return retVal;
            }
        }

        return 0;
    }

    /// <summary>
    /// Stones matching m_CallerElement come first whatever the sort direction. The result is always
    /// 0 when no caller element is set.
    /// </summary>
    private int SortyBySloteElement(SpiritStone a, SpiritStone b)
    {
        if (m_CallerElement == eChElement.nothing)
        {
            return 0;
        }

        return Compare(a.ItemInfo.It_Element == m_CallerElement ? 1 : 0, b.ItemInfo.It_Element == m_CallerElement ? 1 : 0, eSortType.HIGH);
    }

    /// <summary>
    /// This is the last tie-break. The larger ID always comes first, whatever the direction.
    /// </summary>
    private int SortByID(SpiritStone a, SpiritStone b)
    {
        return Compare(a.ID, b.ID, eSortType.HIGH);
    }

    /// <summary>
    /// The larger handle comes first under HIGH. The result is never 0.
    /// </summary>
    private int SortByHandle(SpiritStone a, SpiritStone b, eSortType? sortType = null)
    {
        if (sortType == null)
            sortType = m_SortType;

        return (a.Handle > b.Handle ? -1 : 1) * (int)sortType;
    }

    /// <summary>
    /// Orders by value, then element, then level, then ID.
    /// </summary>
    private int SortByValue(SpiritStone a, SpiritStone b)
    {
        var aVec = new int[] { a.ItemInfo.It_Value, (int)a.ItemInfo.It_Element, a.Lv };
        var bVec = new int[] { b.ItemInfo.It_Value, (int)b.ItemInfo.It_Element, b.Lv };

        var retVal = Compare(aVec, bVec);
        return retVal != 0 ? retVal : SortByID(a, b);
    }

    /// <summary>
    /// Orders by rarity first, then falls back to the value order.
    /// </summary>
    private int SortByGrade(SpiritStone a, SpiritStone b)
    {
        var aVec = new int[] { a.ItemInfo.It_rare, a.ItemInfo.It_Value, (int)a.ItemInfo.It_Element, a.Lv };
        var bVec = new int[] { b.ItemInfo.It_rare, b.ItemInfo.It_Value, (int)b.ItemInfo.It_Element, b.Lv };

        var retVal = Compare(aVec, bVec);
        return retVal != 0 ? retVal : SortByID(a, b);
    }

    /// <summary>
    /// Sorting by acquisition uses the handle alone.
    /// </summary>
    private int SortByGet(SpiritStone a, SpiritStone b)
    {
        return SortByHandle(a, b);
    }

    private int SortByLv(SpiritStone a, SpiritStone b)
    {
        var aVec = new int[] { a.Lv, a.ItemInfo.It_Value, (int)a.ItemInfo.It_Element };
        var bVec = new int[] { b.Lv, b.ItemInfo.It_Value, (int)b.ItemInfo.It_Element };

        var retVal = Compare(aVec, bVec);
        return retVal != 0 ? retVal : SortByID(a, b);
    }

    private int SortByZodiac(SpiritStone a, SpiritStone b)
    {
        // Unique items use their base item's icon word, so they are grouped with that base item.
        var aVec = new int[] { a.ItemInfo.IsUnique ? a.ItemInfo.BaseRareItem.It_Icon_word : a.ItemInfo.It_Icon_word, a.ItemInfo.It_Value, (int)a.ItemInfo.It_Element, a.Lv };
        var bVec = new int[] { b.ItemInfo.IsUnique ? b.ItemInfo.BaseRareItem.It_Icon_word : b.ItemInfo.It_Icon_word, b.ItemInfo.It_Value, (int)b.ItemInfo.It_Element, b.Lv };

        var retVal = Compare(aVec, bVec);
        return retVal != 0 ? retVal : SortByID(a, b);
    }

    /// <summary>
    /// Stones matching the slot element come first, then the order is element, value and level. Any
    /// remaining tie goes through SortByValue, which ends with ID.
    /// </summary>
    private int SortByElement(SpiritStone a, SpiritStone b)
    {
        var retVal = SortyBySloteElement(a, b);
        if (retVal == 0)
        {
            var aVec = new int[] { (int)a.ItemInfo.It_Element, a.ItemInfo.It_Value, a.Lv };
            var bVec = new int[] { (int)b.ItemInfo.It_Element, b.ItemInfo.It_Value, b.Lv };
            retVal = Compare(aVec, bVec);
        }

        return retVal != 0 ? retVal : SortByValue(a, b);
    }

    /// <summary>
    /// Only the filtered list is sorted. Both page branches go through the CurPage setter, so the
    /// list is always re-rendered afterwards.
    /// </summary>
    private void SortList(bool bAfterProcess = true, bool bResetPage = true)
    {
        m_FilterdStoneList.Sort(m_SortFuncDic[m_SortCategory]);

        if (bAfterProcess && OnSortFunc != null)
        {
            OnSortFunc(m_SortCategory);
        }

        if (bResetPage)
        {
            ResetPage();
        }
        else
        {
            RefreshPage();
        }
    }

    private void ResetPage()
    {
        CurPage = 1;
    }

    private void RefreshPage()
    {
        // Assigning the page to itself re-clamps it against a possibly smaller MaxPage and
        // re-renders.
        CurPage = CurPage;
    }
    #endregion 정렬 관련 메서드

    /// <summary>
    /// Blanks every slot, unlinks TargetContent for every inventory stone, and empties both lists.
    /// IsLoaded stays false until LoadFromInven finishes.
    /// </summary>
    private void Clear()
    {
        IsLoaded = false;

        foreach (var content in m_StoneContentList)
        {
            content.Render(null);
        }

        foreach (var stone in Singleton<SpiritStoneInventory>.Instance.SpiritStones.Values)
        {
            stone.SSListRenderData.TargetContent = null;
        }

        m_CachedStoneList.Clear();
        m_FilterdStoneList.Clear();
    }

    private void RefreshSortCategoryBtn()
    {
        InitSortDic();

        m_SortCategoryBtn.GetComponentInChildren<UILabel>().text = m_SortCategoryStrDic[m_SortCategory];
        m_SortCategoryBtn.transform.Find("Stars").gameObject.SetActive(m_SortCategory == eSortCategory.VALUE);
    }

    private void RefreshSortTypeBtn()
    {
        m_SortTypeBtnHighLowIcon.spriteName = m_SortTypeBtnSprDic[m_SortType];
    }

    private void OnClickContent(GameObject obj)
    {
        if (OnClickContentFunc != null)
        {
            OnClickContentFunc(obj.GetComponent<SpiritStoneListUIContent>());
        }
    }

    /// <summary>
    /// The button's name is parsed as the category and also stored in the static field, so later
    /// lists open with it. The list is then re-sorted with notification and a page reset.
    /// </summary>
    private void OnClickSortOptionBtn(GameObject btnObj)
    {
        m_SortCategory = (eSortCategory)Enum.Parse(typeof(eSortCategory), btnObj.name);
        m_PrevSortCategory = m_SortCategory;

        OnClickSortOptionCloseBtn();
        RefreshSortCategoryBtn();

        SortList(true, true);
    }

    private void OnClickSortOptionCloseBtn()
    {
        m_SortOptionListObj.SetActive(false);
    }

    /// <summary>
    /// Highlights the current category's option by showing its OnCtrls object and tinting its
    /// label. Every other option is shown in white.
    /// </summary>
    private void OnClickSortCategoryBtn()
    {
        m_SortOptionListObj.SetActive(true);

        var btnList = m_SortOptionListObj.GetComponentsInChildren<UIButtonMessage>();

        foreach (var item in btnList)
        {
            if (item.name == "CloseBtn")
                continue;

            var isCurSortCategory = m_SortCategory.ToString() == item.name;
            item.transform.Find("OnCtrls").gameObject.SetActive(isCurSortCategory);

            var label = item.transform.Find("Label").gameObject;
            var widgets = label.GetComponentsInChildren<UIWidget>();
            foreach (var widget in widgets)
            {
                widget.color = isCurSortCategory ? m_SelectedCategoryColor : Color.white;
            }
        }
    }

    private void OnClickSortTypeBtn()
    {
        // Negating flips HIGH (1) to LOW (-1) and back.
        m_SortType = (eSortType)(-1 * (int)m_SortType);
        m_PrevSortType = m_SortType;
        RefreshSortTypeBtn();

        SortList(true, true);
    }

    /// <summary>
    /// Each filter handler acts only on the checked event and ignores unchecking.
    /// </summary>
    private void OnActivateAllFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(null);
        }
    }

    private void OnActivateFireFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(eChElement.fire);
        }
    }

    private void OnActivateWindFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(eChElement.wind);
        }
    }

    private void OnActivateElectricFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(eChElement.electric);
        }
    }

    private void OnActivateLightFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(eChElement.light);
        }
    }

    private void OnActivateDarknessFilterBtn(bool isChecked)
    {
        if (isChecked)
        {
            FilterChElement(eChElement.darkness);
        }
    }

    private void OnActivateMnFilterBtn(bool isChecked)
    {
        OnActivateMnFilterBtn(isChecked, true);
    }

    /// <summary>
    /// Keeps only stones attached to a card, whatever their element, and then sorts with
    /// notification.
    /// </summary>
    private void OnActivateMnFilterBtn(bool isChecked, bool bResetPage)
    {
        if (isChecked)
        {
            CurFilterCategory = eFilterCategory.MN;

            m_FilterdStoneList.Clear();

            foreach (var stone in m_CachedStoneList)
            {
                if (stone.CardInfo != null)
                {
                    m_FilterdStoneList.Add(stone);
                }
            }

            var resetPage = bResetPage;

            SortList(true, resetPage);
        }
    }

    /// <summary>
    /// An element with no matching case leaves CurFilterCategory unchanged. The list keeps only
    /// unattached stones, of any element when element is null or of the given element otherwise.
    /// </summary>
    public void FilterChElement(eChElement? element, bool bResetPage = true)
    {
        if (element == null)
        {
            CurFilterCategory = eFilterCategory.All;
        }
        else switch (element.Value)
            {
                case eChElement.fire:
                    {
                        CurFilterCategory = eFilterCategory.Fire;
                        break;
                    }
                case eChElement.wind:
                    {
                        CurFilterCategory = eFilterCategory.Wind;
                        break;
                    }
                case eChElement.electric:
                    {
                        CurFilterCategory = eFilterCategory.Electric;
                        break;
                    }
                case eChElement.light:
                    {
                        CurFilterCategory = eFilterCategory.Light;
                        break;
                    }
                case eChElement.darkness:
                    {
                        CurFilterCategory = eFilterCategory.Darkness;
                        break;
                    }
            }

        m_FilterdStoneList.Clear();

        foreach (var stone in m_CachedStoneList)
        {
            if (stone.CardInfo == null &&
                (element == null || stone.ItemInfo.It_Element == element && element != null))
            {
                m_FilterdStoneList.Add(stone);
            }
        }

        var resetPage = bResetPage;
        SortList(true, resetPage);
    }

    /// <summary>
    /// Maps the current category back to an element and rebuilds the list. MN takes its own path
    /// because it selects attached stones.
    /// </summary>
    private void RefreshFilter(bool bResetPage = true)
    {
        eChElement? element = null;
        switch (CurFilterCategory)
        {
            case eFilterCategory.All:
                element = null;
                break;

            case eFilterCategory.Fire:
                element = eChElement.fire;
                break;

            case eFilterCategory.Wind:
                element = eChElement.wind;
                break;

            case eFilterCategory.Electric:
                element = eChElement.electric;
                break;

            case eFilterCategory.Light:
                element = eChElement.light;
                break;

            case eFilterCategory.Darkness:
                element = eChElement.darkness;
                break;

            case eFilterCategory.MN:
                OnActivateMnFilterBtn(true, bResetPage);
                return;
        }

        FilterChElement(element, bResetPage);
    }

    /// <summary>
    /// Returns null for any category without a case.
    /// </summary>
    public UICheckbox GetFilterBtn(eFilterCategory category)
    {
        UICheckbox retVal = null;
        switch (category)
        {
            case eFilterCategory.All:
                retVal = m_AllFilterBtn;
                break;
            case eFilterCategory.Fire:
                retVal = m_FireFilterBtn;
                break;
            case eFilterCategory.Wind:
                retVal = m_WindFilterBtn;
                break;
            case eFilterCategory.Electric:
                retVal = m_ElectricFilterBtn;
                break;
            case eFilterCategory.Light:
                retVal = m_LightFilterBtn;
                break;
            case eFilterCategory.Darkness:
                retVal = m_DarknessFilterBtn;
                break;
            case eFilterCategory.MN:
                retVal = m_MnFilterBtn;
                break;
        }

        return retVal;
    }

    public void CheckFilterBtn(eFilterCategory category)
    {
        GetFilterBtn(category).isChecked = true;
    }

    /// <summary>
    /// Listed categories get bEnable and every other category gets the opposite. For example,
    /// (false, Fire) disables Fire and enables all the rest.
    /// </summary>
    public void SetEnableFilterBtn(bool bEnable, params eFilterCategory[] categories)
    {
        var values = Enum.GetValues(typeof(eFilterCategory));
        foreach (eFilterCategory category in values)
        {
            var isEnable = !bEnable;
            foreach (var category2 in categories)
            {
                if (category == category2)
                {
                    isEnable = bEnable;
                    break;
                }
            }

            GetFilterBtn(category).GetComponent<UIButton>().isEnabled = isEnable;
        }
    }

    public void SetAllEnableFilterBtn(bool bEnable)
    {
        // No categories are passed, so every button receives the opposite of !bEnable, which is
        // bEnable.
        SetEnableFilterBtn(!bEnable);
    }

    /// <summary>
    /// Clears the selection and flags of each cached stone without re-rendering.
    /// </summary>
    public void UncheckAll()
    {
        m_CachedStoneList.ForEach((c) =>
        {
            c.SSListRenderData.SelectNum = 0;
            c.SSListRenderData.IsUsed = false;
            c.SSListRenderData.IsDeployed = false;
        });
    }

    /// <summary>
    /// Visits the render data of every cached stone, including those hidden by the current filter.
    /// </summary>
    public void ForEach(Action<SpiritStoneListUIContentData> doFunc)
    {
        m_CachedStoneList.ForEach((c) =>
        {
            doFunc(c.SSListRenderData);
        });
    }
}
