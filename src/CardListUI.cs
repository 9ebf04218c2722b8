/*
 * Shows the inventory's cards as a paged grid whose page size is the number of content slots. A
 * full copy of the inventory cards is filtered by element, position or manager status into a
 * second list, which is sorted by the chosen category and direction. Paging, swipes and tweens
 * then pick which slice of that list each slot renders. The filter and sort state is kept between
 * passes and reapplied whenever the data reloads. Other screens call the Check methods to set
 * per-card render flags in batches, and those flags also feed the deployed-first sort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

public class CardListUI : MonoBehaviour
{
	/// <summary>
	/// Each member name must match a child object under the sort option ListBox and the name of its
	/// option button, because Start and OnClickSortOptionBtn look them up by ToString and
	/// Enum.Parse.
	/// </summary>
	public enum eSortCategory
	{
		FAVORITE = 1,
		GET,
		ELEMENT,
		LV,
		POW,
		TEC,
		PHY,
		SPD,
		COST,
		RARITY,
		CLOVER,
		WEATHER
	}
	/// <summary>
	/// The value is used as a sign multiplier in Compare, so HIGH gives descending order and LOW
	/// gives ascending order.
	/// </summary>
	public enum eSortType
	{
		HIGH = 1,
		LOW = -1
	}
	/// <summary>
	/// GetFilterBtn and RefreshFilter map each member to a checkbox and back to an element; MN
	/// selects manager-position cards only.
	/// </summary>
	public enum eFilterCategory
	{
		All,
		Fire,
		Electric,
		Wind,
		Light,
		Darkness,
		MN,
	}

	public GameObject m_ContentPrefab;
	public List<CardListUIContent> m_CardContentList;

	public GameObject m_SortOptionListObj;
	public UIButton m_SortCategoryBtn;
	public UIButton m_SortTypeBtn;
	public UISprite m_SortTypeBtnHighLowIcon;

	public UILabel m_CardCntLabel;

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

	/// <summary>
	/// When set, the All and element filters drop manager-position cards; the MN filter ignores
	/// this flag.
	/// </summary>
	private bool m_IsExcludeManager = false;

	//cache
	private static Color m_SelectedCategoryColor = new Color(78f/255f, 210f/255f, 254f/255f);
	/// <summary>
	/// These are static, so every new list starts with the sort last chosen in any instance; the
	/// instance fields below copy them at construction.
	/// </summary>
	private static eSortCategory m_PrevSortCategory = eSortCategory.ELEMENT;
	private static eSortType m_PrevSortType = eSortType.HIGH;

	/// <summary>
	/// Holds every inventory card as loaded; the flag-setting methods and ForEach walk this list,
	/// including cards the filter hides.
	/// </summary>
	private List<InvenCard> m_CachedCardList = new List<InvenCard>(); //원본
	/// <summary>
	/// Holds the subset that passes the current filter, in display order; paging and Render index
	/// into this list only.
	/// </summary>
	private List<InvenCard> m_FilterdCardList = new List<InvenCard>(); //필터링된 리스트

	private int m_CurPage = 1;
	private eSortCategory m_SortCategory = m_PrevSortCategory;
	private eSortType m_SortType = m_PrevSortType;
	private Dictionary<eSortCategory, Comparison<InvenCard>> m_SortFuncDic = new Dictionary<eSortCategory, Comparison<InvenCard>>();
	private Dictionary<eSortType, string> m_SortTypeBtnSprDic = new Dictionary<eSortType, string>();
	private Dictionary<eSortCategory, string> m_SortCategoryStrDic = new Dictionary<eSortCategory, string>();

	//prop
	public int CurPage
	{
		get { return m_CurPage; }
		// Clamps to 1..MaxPage, updates the arrow buttons and re-renders, so assigning the
		// property is the way to change what is shown.
		private set
		{
			int maxPage = MaxPage;
			m_CurPage = Mathf.Min(maxPage, value);
			// With an empty list MaxPage is 0, so the Min step gives 0 and this step lifts it back
			// to page 1 with both arrows disabled.
			m_CurPage = Mathf.Max(1, m_CurPage);

			m_PrevBtn.SetEnableWithOtherWidgets(m_CurPage > 1);
			m_NextBtn.SetEnableWithOtherWidgets(m_CurPage < maxPage);
			Render();
		}
	}
	/// <summary>
	/// Ceiling division: 25 cards with 10 slots gives 2 + 1 = 3 pages, while 20 cards give exactly
	/// 2.
	/// </summary>
	public int MaxPage { get { return m_FilterdCardList.Count / CardCntPerPage + (m_FilterdCardList.Count % CardCntPerPage > 0 ? 1 : 0); } }
	/// <summary>
	/// Page 3 with 10 slots starts at index 20.
	/// </summary>
	private int StartIdx { get { return (CurPage - 1) * CardCntPerPage; } }
	public int CardCntPerPage { get { return m_CardContentList.Count; } }

	public eSortCategory SortCategory { get { return m_SortCategory; } }
	public bool IsLoaded { get; private set; }
	public bool IsStarted { get; private set; }

	public eFilterCategory CurFilterCategory { get; private set; }
	public bool IsExcludeManager
	{
		get { return m_IsExcludeManager; }
		set
		{
			m_IsExcludeManager = value;
			RefreshFilter();
		}
	}

	//callback
	public Action<CardListUIContent> OnClickContentFunc { private get; set; }
	public Action<eSortCategory> OnSortFunc { private get; set; }

	//create
	public CardListUI()
	{
		// The comparisons are built here in the constructor, so they exist before Start. The
		// localized labels come later in Start, because they need DBManager.
		m_SortFuncDic.Add(eSortCategory.FAVORITE, SortByFavorite);
		m_SortFuncDic.Add(eSortCategory.GET, SortByGet);
		m_SortFuncDic.Add(eSortCategory.ELEMENT, SortByElementWithDeployed);
		m_SortFuncDic.Add(eSortCategory.LV, SortByLv);
		m_SortFuncDic.Add(eSortCategory.POW, SortByPow);
		m_SortFuncDic.Add(eSortCategory.TEC, SortByTec);
		m_SortFuncDic.Add(eSortCategory.PHY, SortByPhy);
		m_SortFuncDic.Add(eSortCategory.SPD, SortBySpd);
		m_SortFuncDic.Add(eSortCategory.COST, SortByCost);
		m_SortFuncDic.Add(eSortCategory.RARITY, SortByValueWithDeployed);
		m_SortFuncDic.Add(eSortCategory.CLOVER, SortByClover);
		m_SortFuncDic.Add(eSortCategory.WEATHER, SortByWeather);

		m_SortTypeBtnSprDic.Add(eSortType.HIGH, "thumb_listBox_alignUp");
		m_SortTypeBtnSprDic.Add(eSortType.LOW, "thumb_listBox_alignDown");
	}

	#region behaviour
	/// <summary>
	/// Start is public and guarded by IsStarted, so another component can call it early without the
	/// setup running twice.
	/// </summary>
	public void Start()
	{
		if (IsStarted)
			return;

		IsStarted = true;

		#region 초기화
		//sortcategory text
		if (m_SortCategoryStrDic.Count == 0)
		{
			m_SortCategoryStrDic.Add(eSortCategory.FAVORITE, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_good"));
			m_SortCategoryStrDic.Add(eSortCategory.GET, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_get"));
			m_SortCategoryStrDic.Add(eSortCategory.ELEMENT, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_attribute"));
			m_SortCategoryStrDic.Add(eSortCategory.LV, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_level"));
			m_SortCategoryStrDic.Add(eSortCategory.POW, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_pow"));
			m_SortCategoryStrDic.Add(eSortCategory.TEC, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_tec"));
			m_SortCategoryStrDic.Add(eSortCategory.PHY, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_phy"));
			m_SortCategoryStrDic.Add(eSortCategory.SPD, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_spd"));
			m_SortCategoryStrDic.Add(eSortCategory.COST, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_cost"));
			// RARITY has no text; RefreshSortCategoryBtn shows the Stars object for it instead.
			m_SortCategoryStrDic.Add(eSortCategory.RARITY, string.Empty);
			m_SortCategoryStrDic.Add(eSortCategory.CLOVER, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_clover_title"));
			m_SortCategoryStrDic.Add(eSortCategory.WEATHER, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_immunweather"));
		}

		//sort 옵션 텍스트
		Transform sortList = m_SortOptionListObj.transform.FindChild("ListBox");
		sortList.FindChild("TitleLabel").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array");
		foreach (eSortCategory sortCategory in Enum.GetValues(typeof(eSortCategory)))
		{
			// Uses each enum name as a child object name, so renaming an enum member breaks this
			// lookup.
			UILabel label = sortList.FindChild(sortCategory.ToString()).FindChild("Label").GetComponent<UILabel>();
			if (label != null)
				label.text = m_SortCategoryStrDic[sortCategory];
		}

		//카드 content
		foreach (CardListUIContent content in m_CardContentList)
		{
			content.IsOnCardListUI = true;
			// Points both button message components at this object, so clicks and long presses on
			// a slot arrive at this component's handlers.
			content.GetComponent<UIButtonMessage>().target = gameObject;
			content.GetComponent<UIButtonMessageForLongPress>().target = gameObject;
		}

		//page drag
		m_ScrollPanel.onDragFinished = OnDragFinished;
		// When the fade finishes, the panel snaps back to its origin after a page-change tween.
		m_ScrollPanel.GetComponent<TweenAlpha>().onFinished = (tween) => { m_ScrollPanel.ResetPositionOrigin(); };
		#endregion

		Init();
		//다른 카드리스트 UI perfab 전부 동시에 변경해주세요!
		if (TutorialManager.CreateInstance)
		{
			SingletonBehaviour<TutorialManager>.Instance.Initialize();
		}
	}
	
	/// <summary>
	/// Refreshes the sort buttons before loading, because LoadFromInven sorts with the current
	/// category and type.
	/// </summary>
	public void Init()
	{
		RefreshSortCategoryBtn();
		RefreshSortTypeBtn();
		LoadFromInven();
	}

	/// <summary>
	/// A horizontal drag of more than 50 units turns the page: dragging left (negative x) goes
	/// forward, dragging right goes back. A short drag, or a drag past the first or last page, just
	/// snaps the panel back.
	/// </summary>
	private void OnDragFinished()
	{
		Vector3 diff = m_ScrollPanel.transform.localPosition - m_ScrollPanel.OriginPos;
		if (Mathf.Abs(diff.x) > 50f)
		{
			if (diff.x < 0f)
			{
				if (CurPage < MaxPage)
				{
					OnClickNextBtn();
					return;
				}
			}
			else if (CurPage > 1)
			{
				OnClickPrevBtn();
				return;
			}
		}

		m_ScrollPanel.ResetPositionOrigin();
	}

	/// <summary>
	/// Fills every slot on the current page. Slots past the end of the filtered list get null, so a
	/// last page holding 3 of 10 cards leaves 7 slots empty.
	/// </summary>
	public void Render(bool bIncludePage = true)
	{
		int startIdx = StartIdx;
		int idx = 0;
		for (int i = 0; i < CardCntPerPage; ++i)
		{
			idx = startIdx + i;
			InvenCard c = m_FilterdCardList.Count > idx ? m_FilterdCardList[idx] : null;
			m_CardContentList[i].Render(c);
		}

		if (bIncludePage)
			m_PageLabel.text = string.Format("{0} / {1}", CurPage, MaxPage);
	}
	#endregion

	#region change page
	private void OnClickPrevBtn()
	{
		OnChangePage(-1);
	}

	private void OnClickNextBtn()
	{
		OnChangePage(1);
	}

	/// <summary>
	/// The tween runs only if clamping actually changed the page. The start x takes its sign from
	/// diff, so the next page slides in from the right and the previous page from the left.
	/// </summary>
	private void OnChangePage(int diff)
	{
		int prev = CurPage;
		CurPage += diff;
		if (prev != CurPage)
		{
			TweenPosition tp = m_ScrollPanel.GetComponent<TweenPosition>();
			TweenAlpha ta = m_ScrollPanel.GetComponent<TweenAlpha>();

			float posX = Mathf.Abs(tp.from.x);
			tp.from.x = posX * diff;

			tp.Play(true);
			tp.Reset();
			ta.Play(true);
			ta.Reset();
		}
	}
	#endregion

	#region load data
	/// <summary>
	/// Rebuilds from the inventory, then reapplies the remembered filter, which also sorts and sets
	/// the page. bResetPage false keeps the current page, clamped.
	/// </summary>
	public void LoadFromInven(bool bResetPage = true)
	{
		Clear();

		//original list
		m_CachedCardList = new List<InvenCard>(Singleton<Inventory>.Instance.Cards.Values);

		//filter
		RefreshFilter(bResetPage);

		//cnt
		m_CardCntLabel.text = Singleton<Inventory>.Instance.CardCntStr;

		IsLoaded = true;
	}
	#endregion

	#region sort
	/// <summary>
	/// Computes b.CompareTo(a) times the direction. For a = 5 and b = 3 with HIGH, 3.CompareTo(5)
	/// is negative, so a sorts first (descending); LOW flips the sign.
	/// </summary>
	private int Compare<T>(T a, T b, eSortType? sortType = null) where T : IComparable<T>
	{
		if (sortType.HasValue == false)
			sortType = m_SortType;

		return b.CompareTo(a) * (int)sortType;
	}

	/// <summary>
	/// Always uses HIGH, so deployed cards stay in front whichever direction the user picks.
	/// </summary>
	private int SortyByDeployed(InvenCard a, InvenCard b)
	{
		return Compare(a.CardListRenderData.IsDeployed ? 1 : 0, b.CardListRenderData.IsDeployed ? 1 : 0, eSortType.HIGH);
	}

	/// <summary>
	/// The last tie-break in every chain, with a fixed HIGH direction, so the order of equal cards
	/// does not follow the toggle.
	/// </summary>
	private int SortByID(InvenCard a, InvenCard b)
	{
		return Compare(a.ID, b.ID, eSortType.HIGH);
	}

	/// <summary>
	/// Compares total value, then evolution step, then ID; the first two follow the chosen
	/// direction.
	/// </summary>
	private int SortByValue(InvenCard a, InvenCard b)
	{
		int r = Compare(a.TotalValue, b.TotalValue);
		if (r == 0)
			r = Compare(a.CharInfo.GetCurEvolStep(true), b.CharInfo.GetCurEvolStep(true)); //같은 카드 중에 진화 단계 높을수록 높게
		return r != 0 ? r : SortByID(a, b);
	}

	private int SortByElement(InvenCard a, InvenCard b)
	{
		int r = Compare((int)a.CharInfo.Ch_Element, (int)b.CharInfo.Ch_Element);
		return r != 0 ? r : SortByValue(a, b);
	}

	/// <summary>
	/// Each category comparison below puts deployed cards first, then compares its own key, then
	/// falls through to element, value, evolution step and ID.
	/// </summary>
	private int SortByFavorite(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.Favorite, b.Favorite);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByGet(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.Handle, b.Handle);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	/// <summary>
	/// Used for RARITY. It compares value before element, unlike the other chains, which compare
	/// their own key before element.
	/// </summary>
	private int SortByValueWithDeployed(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.TotalValue, b.TotalValue);
		if (r == 0) r = Compare((int)a.CharInfo.Ch_Element, (int)b.CharInfo.Ch_Element);
		if (r == 0) r = Compare(a.CharInfo.GetCurEvolStep(true), b.CharInfo.GetCurEvolStep(true));
		if (r == 0) r = SortByID(a, b);
		return r;
	}

	private int SortByElementWithDeployed(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByLv(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.Lv, b.Lv);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByPow(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.POW, b.POW);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByTec(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.TEC, b.TEC);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByPhy(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.PHY, b.PHY);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortBySpd(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.SPD, b.SPD);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByCost(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.CharInfo.Ch_Cost, b.CharInfo.Ch_Cost);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByClover(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);
		if (r == 0) r = Compare(a.CloverCnt, b.CloverCnt);
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	private int SortByWeather(InvenCard a, InvenCard b)
	{
		int r = SortyByDeployed(a, b);

		if (r == 0)
		{
			//가디언은 제외시키고, 날씨 내성 없음으로 구하기. 그래야 가디언 빠지고 정렬할 때 순서가 섞이지 않음
			int aWeatherImmuneVal = a.CharInfo.Ch_Position.IsManager() ? -1 : a.CharInfo.Ch_Weather_immune1;
			int bWeatherImmuneVal = b.CharInfo.Ch_Position.IsManager() ? -1 : b.CharInfo.Ch_Weather_immune1;
			r = Compare(aWeatherImmuneVal, bWeatherImmuneVal);
		}
		if (r == 0) r = SortByElement(a, b);
		return r;
	}

	/// <summary>
	/// Sorts only the filtered list. bAfterProcess stamps the category on every cached card, so
	/// slots can show the matching stat, and notifies OnSortFunc; the Check methods pass false to
	/// skip that. Afterwards the view goes to page 1 or re-clamps the current page.
	/// </summary>
	private void SortList(bool bAfterProcess = true, bool bResetPage = true)
	{
		m_FilterdCardList.Sort(m_SortFuncDic[m_SortCategory]);

		if (bAfterProcess)
		{
			m_CachedCardList.ForEach(c => c.CardListRenderData.PrintCategory = m_SortCategory);

			if (OnSortFunc != null)
				OnSortFunc(m_SortCategory);
		}

		if (bResetPage)
			ResetPage();
		else
			RefreshPage();
	}
	#endregion

	#region page
	private void ResetPage()
	{
		CurPage = 1;
	}

	private void RefreshPage()
	{
		// Assigning the property to itself re-runs the clamp and Render, for example after the
		// list shrinks.
		CurPage = CurPage;
	}
	#endregion

	/// <summary>
	/// Detaches every inventory card from its slot by clearing the field on the card data, rather
	/// than reaching it through the cached list (see the notes below).
	/// </summary>
	private void Clear()
	{
		IsLoaded = false;

		//cached CardList 에서 접근하는게 수천번이라(엄청짧게 접근) 루프돌면서 초기화하는 작업을 하면 초기화시간이 오래걸림
		//inven변수 쪽에 내용초기화로 처리
		foreach (InvenCard c in Singleton<Inventory>.Instance.Cards.Values)
			c.CardListRenderData.TargetContent = null;

		m_CachedCardList.Clear();
		m_FilterdCardList.Clear();
	}

	private void RefreshSortCategoryBtn()
	{
		// The label comes from the text table filled in Start, so this must run after Start has
		// built that table.
		m_SortCategoryBtn.GetComponentInChildren<UILabel>().text = m_SortCategoryStrDic[m_SortCategory];
		m_SortCategoryBtn.transform.Find("Stars").gameObject.SetActive(m_SortCategory == eSortCategory.RARITY);
	}

	private void RefreshSortTypeBtn()
	{
		m_SortTypeBtnHighLowIcon.spriteName = m_SortTypeBtnSprDic[m_SortType];
	}

	#region long press
	private void OnClickContent(GameObject obj)
	{
		if (OnClickContentFunc != null)
			OnClickContentFunc(obj.GetComponent<CardListUIContent>());
	}

	/// <summary>
	/// Ignored while a tutorial instance exists. If the pressed slot is a formation slot and the
	/// formation tab is active, that tab's card popup is closed before the card info popup opens.
	/// </summary>
	public void OnLongPressContent(GameObject obj)
	{
		//다른 카드리스트 UI perfab 전부 동시에 변경해주세요!
		if (TutorialManager.CreateInstance)
		{
			return;
		}

		if (obj.GetComponent<FormationUIContent>() != null 
			&& CardManageMain.Instance != null
			&& CardManageMain.Instance.m_FormationTap.gameObject.activeSelf )
		{
			FormationTap t = CardManageMain.Instance.m_FormationTap.GetComponent<FormationTap>();
			if (t.m_CardManagePopupUI.IsOpened)
	        {
				t.m_CardManagePopupUI.Close(true, false);
			}
		}

		MsgBoxManager.Instance.CardInfoPopup.Open(obj.GetComponent<CardListUIContent>().CardInfo, false, true, this);
	}
	#endregion

	#region sort option
	private void OnClickSortOptionBtn(GameObject btnObj)
	{
		// The clicked button's object name must be an exact eSortCategory member name, because
		// Enum.Parse throws on any other string.
		m_SortCategory = (eSortCategory)Enum.Parse(typeof(eSortCategory), btnObj.name);
		m_PrevSortCategory = m_SortCategory;

		OnClickSortOptionCloseBtn();

		RefreshSortCategoryBtn();
		SortList();		
	}

	private void OnClickSortOptionCloseBtn()
	{
		m_SortOptionListObj.SetActive(false);
	}

	/// <summary>
	/// Opens the option list and highlights only the option whose name matches the current
	/// category, tinting its label widgets; the close button is skipped.
	/// </summary>
	private void OnClickSortCategoryBtn()
	{
		m_SortOptionListObj.SetActive(true);

		UIButtonMessage[] optionBtns = m_SortOptionListObj.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage optionBtn in optionBtns)
		{
			if (optionBtn.name == "CloseBtn")
				continue;

			bool bSelected = m_SortCategory.ToString() == optionBtn.name;
			optionBtn.transform.Find("OnCtrls").gameObject.SetActive(bSelected);

			GameObject label = optionBtn.transform.Find("Label").gameObject;
			UIWidget[] ws = label.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget w in ws)
				w.color = bSelected ? m_SelectedCategoryColor : Color.white;
		}
	}
	#endregion

	#region sort type
	private void OnClickSortTypeBtn()
	{
		// Flips between 1 and -1, HIGH and LOW, and remembers the choice for later instances.
		m_SortType = (eSortType)(-1 * (int)m_SortType);
		m_PrevSortType = m_SortType;

		RefreshSortTypeBtn();
		SortList();
	}
	#endregion

	#region filter
	/// <summary>
	/// The checkbox handlers act only on the checked event, so unchecking the previous filter
	/// during a switch does nothing.
	/// </summary>
	private void OnActivateAllFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(null);
	}

	private void OnActivateFireFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(eChElement.fire);
	}

	private void OnActivateWindFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(eChElement.wind);
	}

	private void OnActivateElectricFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(eChElement.electric);
	}

	private void OnActivateLightFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(eChElement.light);
	}

	private void OnActivateDarknessFilterBtn(bool isChecked)
	{
		if (isChecked)
			FilterChElement(eChElement.darkness);
	}

	private void OnActivateMnFilterBtn(bool isChecked)
	{
		OnActivateMnFilterBtn(isChecked, true);
	}

	/// <summary>
	/// Keeps only manager-position cards, regardless of IsExcludeManager, and records MN so
	/// RefreshFilter can reapply it.
	/// </summary>
	private void OnActivateMnFilterBtn(bool isChecked, bool bResetPage)
	{
		if (isChecked)
		{
			CurFilterCategory = eFilterCategory.MN;
			m_FilterdCardList.Clear();
			foreach (InvenCard c in m_CachedCardList)
			{
				if (c.CharInfo.Ch_Position.IsManager())
					m_FilterdCardList.Add(c);
			}

			bool isReset = bResetPage;
			SortList(true, isReset);
		}
	}

	/// <summary>
	/// The manager positions SP, TR and CT all redirect to the MN filter, which shows every
	/// manager, not just that position. Any other position keeps exact matches and leaves
	/// CurFilterCategory as it was.
	/// </summary>
	public void FilterChPosition(eChPosition? pos)
	{
		if (pos == null)
		{
			CurFilterCategory = eFilterCategory.All;
		}
		else
		{
			switch (pos.Value)
			{
				case eChPosition.SP:
				case eChPosition.TR:
				case eChPosition.CT:
					bool isReset = true;
					OnActivateMnFilterBtn(true, isReset);
					return;
			}
		}

		//fillter
		m_FilterdCardList.Clear();
		foreach (InvenCard c in m_CachedCardList)
		{
			if (pos == null
				? (IsExcludeManager ? !c.CharInfo.Ch_Position.IsManager() : true)
				: c.CharInfo.Ch_Position == pos && pos != null)
				m_FilterdCardList.Add(c);
		}
		SortList();
	}

	/// <summary>
	/// null means all cards, minus managers when IsExcludeManager is set. An element keeps matching
	/// cards under the same manager rule. An element missing from the switch leaves
	/// CurFilterCategory unchanged but still filters.
	/// </summary>
	public void FilterChElement(eChElement? element, bool bResetPage = true)
	{
		if (element == null)
		{
			CurFilterCategory = eFilterCategory.All;
		}
		else
		{
			switch (element.Value)
			{
				case eChElement.fire:
					CurFilterCategory = eFilterCategory.Fire;
					break;
				case eChElement.wind:
					CurFilterCategory = eFilterCategory.Wind;
					break;
				case eChElement.electric:
					CurFilterCategory = eFilterCategory.Electric;
					break;
				case eChElement.light:
					CurFilterCategory = eFilterCategory.Light;
					break;
				case eChElement.darkness:
					CurFilterCategory = eFilterCategory.Darkness;
					break;
			}
		}

		//filter
		m_FilterdCardList.Clear();
		foreach (InvenCard c in m_CachedCardList)
		{
			if (element == null
				? (IsExcludeManager ? !c.CharInfo.Ch_Position.IsManager() : true)
				: c.CharInfo.Ch_Element == element && element != null
				&& (IsExcludeManager ? !c.CharInfo.Ch_Position.IsManager() : true))
				m_FilterdCardList.Add(c);
		}

		bool isReset = bResetPage;
		SortList(true, isReset);
	}

	/// <summary>
	/// Maps the remembered category back to a filter call, so a reload or an IsExcludeManager
	/// change keeps the user's filter.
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
	/// Returns null for a value not listed here.
	/// </summary>
	public UICheckbox GetFilterBtn(eFilterCategory category)
	{
		UICheckbox targetBtn = null;
		switch (category)
		{
			case eFilterCategory.All:
				targetBtn = m_AllFilterBtn;
				break;
			case eFilterCategory.Fire:
				targetBtn = m_FireFilterBtn;
				break;
			case eFilterCategory.Wind:
				targetBtn = m_WindFilterBtn;
				break;
			case eFilterCategory.Electric:
				targetBtn = m_ElectricFilterBtn;
				break;
			case eFilterCategory.Light:
				targetBtn = m_LightFilterBtn;
				break;
			case eFilterCategory.Darkness:
				targetBtn = m_DarknessFilterBtn;
				break;
			case eFilterCategory.MN:
				targetBtn = m_MnFilterBtn;
				break;
		}
		return targetBtn;
	}

	/// <summary>
	/// Setting isChecked should fire the checkbox's activate handler, which applies the filter.
	/// </summary>
	public void CheckFilterBtn(eFilterCategory category)
	{
		GetFilterBtn(category).isChecked = true;
	}

	/// <summary>
	/// Listed categories get bEnable and all others get the opposite. For example, (true, Fire)
	/// enables only Fire and disables the other six buttons.
	/// </summary>
	public void SetEnableFilterBtn(bool bEnable, params eFilterCategory[] categories)
	{
		Array allCategories = Enum.GetValues(typeof(eFilterCategory));
		foreach (eFilterCategory cat in allCategories)
		{
			bool bTargetCat = (!bEnable);
			foreach (eFilterCategory target in categories)
			{
				if (cat == target)
				{
					bTargetCat = bEnable;
					break;
				}
			}

			GetFilterBtn(cat).GetComponent<UIButton>().isEnabled = bTargetCat;
		}
	}

	public void SetAllEnableFilterBtn(bool bEnable = true)
	{
		// No categories are listed, so every button gets !(!bEnable), which is bEnable itself.
		SetEnableFilterBtn(!bEnable);
	}
	#endregion

	/// <summary>
	/// Marks cards that are in any formation or in management use as deployed. IsUsed is kept once
	/// set unless bRefresh is true, and secondFunc can mark more cards. When bSortListAfterRefresh
	/// is set, immediate apply is paused and the list is re-sorted without notifying OnSortFunc.
	/// </summary>
	public void CheckUsingAtFormationAndFavorite(bool bRefresh = false, Func<InvenCard, bool> secondFunc = null, bool bSortListAfterRefresh = true)
	{
		//최적화
		if (bSortListAfterRefresh)
			CardListUIContentData.IsImmediatelyApply = false;

		m_CachedCardList.ForEach(c =>
		{
			bool bDeployed = Singleton<TeamFormationManager>.Instance.HasCardAtAnyFormation(c) || Singleton<ManagementManager>.Instance.IsCardUsing(c);

			c.CardListRenderData.IsDeployed = bDeployed;

			if (!c.CardListRenderData.IsUsed || bRefresh)
				c.CardListRenderData.IsUsed = c.Favorite != 0 || bDeployed;

            if (!c.CardListRenderData.IsUsed && secondFunc != null)
                c.CardListRenderData.IsUsed = secondFunc(c);
        });

		//최적화
		if (bSortListAfterRefresh)
		{
			SortList(false);
			CardListUIContentData.IsImmediatelyApply = true;
		}
    }

    /// <summary>
    /// Recomputes IsUsed from the stored IsDeployed, which it does not refresh, plus Favorite equal
    /// to 1 or a nonzero select number.
    /// </summary>
    public void CheckSelectedAndFavorite(Func<InvenCard, bool> secondFunc = null)
    {
        m_CachedCardList.ForEach(c =>
        {
            c.CardListRenderData.IsUsed = c.CardListRenderData.IsDeployed 
                || c.Favorite == 1 
                || c.CardListRenderData.SelectNum != 0;

            if (!c.CardListRenderData.IsUsed && secondFunc != null)
                c.CardListRenderData.IsUsed = secondFunc(c);
        });
    }

	/// <summary>
	/// teamIdx limits the deployed check to one formation. bLock marks deployed cards used, and
	/// bRefresh clears undeployed ones; otherwise IsUsed is left alone. Always re-sorts in place
	/// with immediate apply paused.
	/// </summary>
	public void CheckUsingAtFormation(bool bLock, bool bRefresh = false, int? teamIdx = null)
	{
		//최적화
		CardListUIContentData.IsImmediatelyApply = false;

		m_CachedCardList.ForEach(c =>
		{
			bool bDeployed;
			if (teamIdx == null)
				bDeployed = Singleton<TeamFormationManager>.Instance.HasCardAtAnyFormation(c) || Singleton<ManagementManager>.Instance.IsCardUsing(c);
			else
				bDeployed = Singleton<TeamFormationManager>.Instance.GetFormation((int)teamIdx).HasCard(c);

			c.CardListRenderData.IsDeployed = bDeployed;

			if (bDeployed)
			{
				if (bLock)
					c.CardListRenderData.IsUsed = true;
			}
			else
			{
				if (bRefresh)
					c.CardListRenderData.IsUsed = false;
			}
		});

		//최적화
		SortList(false);
		CardListUIContentData.IsImmediatelyApply = true;
	}

	/// <summary>
	/// Gives every card the same remaining cost; UncheckAll sets it back to null.
	/// </summary>
	public void CheckCost(int remainCost)
	{
		m_CachedCardList.ForEach(c => { c.CardListRenderData.RemainCost = remainCost; });
	}

	/// <summary>
	/// These three checks mark cards that cannot take the action as used. Like the others, an
	/// existing IsUsed stays unless bRefresh is true.
	/// </summary>
	public void CheckEnchantable(bool bRefresh = false)
	{
		m_CachedCardList.ForEach(c =>
		{
			if (!c.CardListRenderData.IsUsed || bRefresh)
				c.CardListRenderData.IsUsed = !c.CharInfo.IsEnchantable;
		});
	}

	public void CheckUpgradable(bool bRefresh = false)
	{
		m_CachedCardList.ForEach(c =>
		{
			if (!c.CardListRenderData.IsUsed || bRefresh)
				c.CardListRenderData.IsUsed = !c.IsUpgradable;
		});
	}

	public void CheckEvolutionable(bool bRefresh = false)
	{
		m_CachedCardList.ForEach(c =>
		{
			if (!c.CardListRenderData.IsUsed || bRefresh)
				c.CardListRenderData.IsUsed = !c.CharInfo.IsEvolutionable;
		});
	}

	/// <summary>
	/// Works on the filtered list only. Cards of other positions are disabled. The card in the
	/// same-type slot and the one in the opposite-type slot are shown as deployed, and the
	/// same-type card is returned (null if none).
	/// </summary>
	public InvenCard CheckManager(eChPosition pos, eManagerType type)
	{
		//최적화
		CardListUIContentData.IsImmediatelyApply = false;

		InvenCard curSelCard = null;
		m_FilterdCardList.ForEach(c =>
		{
			if (c.CharInfo.Ch_Position != pos)
			{
				c.CardListRenderData.IsUsed = true;
				c.CardListRenderData.IsDeployed = false;
			}
			else
			{
				ManagerSlotInfo sameSlot = Singleton<ManagementManager>.Instance.GetSlot(pos, type);
				ManagerSlotInfo diffSlot = Singleton<ManagementManager>.Instance.GetSlot(pos, type.Reverse());

				if (sameSlot != null && sameSlot.SlotCard == c)
				{
					c.CardListRenderData.IsUsed = true;
					c.CardListRenderData.IsDeployed = true;
					curSelCard = c;
				}
				else if (diffSlot != null && diffSlot.SlotCard == c)
				{
					c.CardListRenderData.IsUsed = true;
					c.CardListRenderData.IsDeployed = true;
				}
				else
				{
					c.CardListRenderData.IsUsed = false;
					c.CardListRenderData.IsDeployed = false;
				}
			}

		});

		//최적화
		SortList(false);
		CardListUIContentData.IsImmediatelyApply = true;

		return curSelCard;
	}

	/// <summary>
	/// Clears every selection flag on all cached cards, including those the current filter hides.
	/// </summary>
	public void UncheckAll()
	{
		m_CachedCardList.ForEach(c =>
		{
			c.CardListRenderData.SelectNum = 0;
			c.CardListRenderData.IsUsed = false;
			c.CardListRenderData.IsDeployed = false;
			c.CardListRenderData.RemainCost = null;
		});
	}

	#region ForEach
	/// <summary>
	/// Runs over the full cached list, so filtered-out cards are visited too.
	/// </summary>
	public void ForEach(Action<CardListUIContentData> doFunc)
	{
		m_CachedCardList.ForEach(c =>
		{
			doFunc(c.CardListRenderData);
		});
	}
	#endregion
}
