/*
 * Drives the collection screen, where seven radio buttons choose a page: six card-list pages that
 * share one scroll panel, and the spirit stone page. Init runs once on the first Open. It wires
 * the radio callbacks and fills the stone grids and the m_StoneCollection lookup. A page switch
 * fades out the current panel, and the fade's finish callback calls OpenPage. For card pages
 * OpenPage rebuilds the grid from DBManager. For the stone page it only fades the stone panel in.
 * Closing fades out the current panel, and the first come-out object's close callback unloads the
 * sub scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 도감 패널
/// </summary>
public class CollectionPanel : MonoBehaviour
{
	//도감 패널에서 튀어나오는 오브젝트들
	public List<SimpleComeOutBehaviour> m_ComeOutObjList;//바도감,영석도감 버튼 상단의 도감 텍스트
	public TweenAlpha m_BgTw;
	//카드페이지,영석페이지 어둡게 하는 패널
	public UIDraggablePanel m_ScrollPanel;
	public TweenAlpha m_ScorllPanelTw;
	public UITable m_Grid;
	//도감 카드정보가 표시된 리스트 하나의 prefab
	public GameObject m_CollectionListItemPrefab;
	//도감 자세한 팝업
	public CollectionPopupBehaviour m_CollectionPopup;
	//바 영석 라디오버튼
	public UICheckbox m_FireRadioBtn;
	public UICheckbox m_WindRadioBtn;
	public UICheckbox m_ElectricRadioBtn;
	public UICheckbox m_LightRadioBtn;
	public UICheckbox m_DarknessRadioBtn;
	public UICheckbox m_SpecialRadioBtn;
	public UICheckbox m_SpiritStoneRadioBtn;
	//영석 도감페이지 영역
	public UIPanel m_SpritStonePanel;
	public TweenAlpha m_SpritStonePanelTw;
	//영석 접두사별 리스트
	public UIGrid m_ItemGridCommon;
	public UIGrid m_ItemGridRare;
	public UIGrid m_ItemGridUnique;
	//영석 도감 자세한 팝업
	public StoneCollectionPopupBehaviour m_StoneCollectionPopup;

	/// <summary>
	/// Changed only in OpenPage, so during a fade-out it still names the page being left.
	/// </summary>
	private eColElement m_CurPage = eColElement.fire;
	private bool m_IsInit;

	/// <summary>
	/// Maps a stone item id to the variants shown in its detail popup. Dictionary.Add throws on a
	/// repeated id, so an id may appear only once across all item collections.
	/// </summary>
	private Dictionary<int, List<SpiritStone>> m_StoneCollection = new Dictionary<int, List<SpiritStone>>();

	private void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	private void OnDisable()
	{
		// The spirit stone page's panel is hidden as well when that page is current.
		if (m_CurPage == eColElement.spiritstone)
		{
			m_SpritStonePanel.alpha = 0f;
			m_SpritStonePanelTw.enabled = false;
		}
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	/// <summary>
	/// Guarded by m_IsInit, so handlers and stone grids are set up once however often Open is
	/// called.
	/// </summary>
	private void Init()
	{
		if (m_IsInit)
			return;

		// Both panels start invisible, so the first fade-in starts from zero and OnStateChange can
		// skip the fade-out.
		m_ScrollPanel.GetComponent<UIPanel>().alpha = 0f;
		m_SpritStonePanel.alpha = 0f;

		// visible true일때 스위칭 및 페이지 열기
		m_FireRadioBtn.onStateChange = delegate(bool state)
		{
			// Only the newly checked button reacts. A button reporting false as it is unchecked is
			// ignored.
			if (state)
				this.OnStateChange(eColElement.fire);
		};

		m_WindRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.wind);
		};

		m_ElectricRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.electric);
		};

		m_LightRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.light);
		};

		m_DarknessRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.darkness);
		};

		m_SpecialRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.special);
		};

		m_SpiritStoneRadioBtn.onStateChange = delegate(bool state)
		{
			if (state)
				this.OnStateChange(eColElement.spiritstone);
		};

		// When the first come-out object finishes closing, both panel tweens are zeroed and the
		// collection sub scene is unloaded.
		m_ComeOutObjList[0].OnEndCloseFunc = delegate()
		{
			m_ScorllPanelTw.alpha = 0f;
			m_SpritStonePanelTw.alpha = 0f;
			SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.COLLECTION, false);
		};

		LoadItemCollection();

		m_IsInit = true;
	}

	private void LoadItemCollection()
	{
		// 영석 접두사에 따른 셋팅
		List<ItemCollection> itemContList = SingletonBehaviour<DBManager>.Instance.ItemCollections;
		Action<Item> openItemPopup = delegate(Item item)
		{
			// A popup for an item id that AddStoneCollection never added would throw
			// KeyNotFoundException.
			this.m_StoneCollectionPopup.Open(item, m_StoneCollection[item.It_ID]);
		};

		Item[] totalItems = SingletonBehaviour<DBManager>.Instance.GetItems();

		// Children are taken in alphabetical name order and matched by index to itemContList, so
		// each grid needs at least as many children as there are item collections.
		List<Transform> commonChilds = Util.GetAlphaOrderChilds(m_ItemGridCommon.transform);
		List<Transform> rareChilds = Util.GetAlphaOrderChilds(m_ItemGridRare.transform);
		List<Transform> uniqueChilds = Util.GetAlphaOrderChilds(m_ItemGridUnique.transform);

		for (int i = 0; i < itemContList.Count; ++i)
		{
			ItemCollection collection = itemContList[i];

			commonChilds[i].GetComponent<ItemCollectionSet>().SetData(collection.ItemColCommons, openItemPopup);
			rareChilds[i].GetComponent<ItemCollectionSet>().SetData(collection.ItemColRares, openItemPopup);
			uniqueChilds[i].GetComponent<ItemCollectionSet>().SetData(collection.ItemColUniques, openItemPopup);

			AddStoneCollection(collection.ItemColCommons, totalItems);
			AddStoneCollection(collection.ItemColRares, totalItems);
			AddStoneCollection(collection.ItemColUniques, totalItems);
		}
	}

	/// <summary>
	/// 해당 영석 세팅
	/// </summary>
	/// <param name="cols"></param>
	/// <param name="totalItems"></param>
	private void AddStoneCollection(int[] cols, Item[] totalItems)
	{
		foreach (int itemId in cols)
		{
			Item item = SingletonBehaviour<DBManager>.Instance.GetItem(itemId);

			if (item == null)
				continue;

			m_StoneCollection.Add(item.It_ID, GetStoneList(item, totalItems));
		}
	}

	/// <summary>
	/// 영석리스트 얻기
	/// </summary>
	/// <param name="baseItem"></param>
	/// <param name="totalItems"></param>
	/// <returns></returns>
	private List<SpiritStone> GetStoneList(Item baseItem, Item[] totalItems)
	{
		List<SpiritStone> collection = new List<SpiritStone>();

		// 레어아이템은 단일 아이템이다.
		if (baseItem.It_rare == 3)
		{
			// A rarity-3 item yields a single stone from its BaseRareItem rather than from itself.
			collection.Add(new SpiritStone(0, baseItem.BaseRareItem.It_ID, 1, false));
			return collection;
		}

		// Otherwise every item with the same rarity, element and icon word counts as a variant,
		// baseItem included if it is in totalItems.
		foreach (Item item in totalItems)
		{
			if (baseItem.It_rare == item.It_rare && baseItem.It_Element == item.It_Element && baseItem.It_Icon_word == item.It_Icon_word)
				collection.Add(new SpiritStone(0, item.It_ID, 1, false));
		}

		collection.Sort(
			delegate(SpiritStone a, SpiritStone b)
			{
				// Orders variants by ascending It_Value.
				return (a.ItemInfo.It_Value < b.ItemInfo.It_Value) ? -1 : 1;
			});

		return collection;
	}

	/// <summary>
	/// 패널 열기/닫기
	/// </summary>
	/// <param name="flag"></param>
	public void Open(bool flag, bool spiritOpen = false)
	{
		Init();

		if (flag)
		{
			this.gameObject.SetActive(true);

			foreach (SimpleComeOutBehaviour obj in m_ComeOutObjList)
			{
				obj.setOpen();
			}

			// 영석 몬스터 탭을 통해 넘어왔다면 선택하라
			if (spiritOpen)
			{
				// Checking the button triggers the callback that opens the page. If the button is
				// already checked and started, the page is opened directly instead.
				if (m_SpiritStoneRadioBtn.isChecked && m_SpiritStoneRadioBtn.isStarted)
					OpenPage(eColElement.spiritstone);
				else
					m_SpiritStoneRadioBtn.isChecked = true;
			}
			else
			{
				if (m_FireRadioBtn.isChecked && m_FireRadioBtn.isStarted)
					OpenPage(eColElement.fire);
				else
					m_FireRadioBtn.isChecked = true;
			}
		}
		else
		{
			foreach (SimpleComeOutBehaviour obj in m_ComeOutObjList)
			{
				obj.setClose();
			}

			// Closing fades out the current page's panel, and clearing onFinished stops a pending
			// switch from reopening a page during the close.
			TweenAlpha tween = (m_CurPage != eColElement.spiritstone) ? m_ScorllPanelTw : m_SpritStonePanelTw;

			// 처리 마무리
			tween.onFinished = null;
			tween.delay = 0f;
			tween.Play(false);
			tween.Reset();
		}

		// The background fades in on open and out on close.
		m_BgTw.Play(flag);
		m_BgTw.Reset();
	}

	/// <summary>
	/// radiobutton의 새로운 화면을 불러오기 위한 혹은 Open
	/// </summary>
	/// <param name="element"></param>
	private void OnStateChange(eColElement element)
	{
		// old and next are the same tween whenever both pages are card lists, since all six share
		// m_ScorllPanelTw.
		TweenAlpha old = (m_CurPage != eColElement.spiritstone) ? m_ScorllPanelTw : m_SpritStonePanelTw;
		TweenAlpha next = (element != eColElement.spiritstone) ? m_ScorllPanelTw : m_SpritStonePanelTw;

		// 사라짐 효과를 생략
		if (old == next && old.alpha == 0f)
		{
			OpenPage(element);
			return;
		}

		// 사라짐 렌더링 마무리
		old.onFinished = delegate(UITweener tween)
		{
			// The new page opens only after the old panel has faded out.
			OpenPage(element);
		};

		old.delay = 0f;
		old.Play(false);
		old.Reset();
	}

	/// <summary>
	/// 해당 페이지 열기
	/// </summary>
	/// <param name="element"></param>
	public void OpenPage(eColElement? element = null)
	{
		// With no argument the current page is reopened, which rebuilds its grid from fresh data.
		if (element == null)
			element = m_CurPage;
		else
			m_CurPage = element.Value;

		// 영석 페이지는 별도
		if (m_CurPage == eColElement.spiritstone)
		{
			// The stone grids were filled once in Init, so this page only fades in. onFinished is
			// cleared so a stale switch callback cannot run at the end.
			m_SpritStonePanelTw.onFinished = null;
			m_SpritStonePanelTw.delay = 0.1f;
			m_SpritStonePanelTw.Play(true);
			m_SpritStonePanelTw.Reset();
			return;
		}

		m_ScorllPanelTw.onFinished = null;

		// grid 초기화(검색 depth 줄이면서 렉 줄이기)
		CollectionListItem[] items = m_Grid.GetComponentsInChildren<CollectionListItem>(true);
		foreach (CollectionListItem item in items)
		{
			DestroyImmediate(item.gameObject);
		}

		// The scroll position returns to the top, so a new page does not open at the previous
		// page's offset.
		m_ScrollPanel.ResetPositionOrigin();

		List<Collection> collectionList = SingletonBehaviour<DBManager>.Instance.GetCollectionList(element.Value);
		int itemIndex = 0;
		foreach (Collection collection in collectionList)
		{
			GameObject newItem = Instantiate(m_CollectionListItemPrefab) as GameObject;
			newItem.transform.parent = m_Grid.transform;
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			// A null progress record is accepted, because SetData replaces it with an empty one
			// and the row then shows as not collected.
			newItem.GetComponent<CollectionListItem>().SetData(collection, Singleton<CollectionManager>.Instance.GetInfo(collection.Key));
			// Two-digit zero padding ("00", "01") keeps name order equal to list order for up to
			// 100 rows.
			newItem.name = string.Format("{0:d2}", itemIndex++);
		}

		m_Grid.Reposition();

		// The 0.1 second delay starts the fade-in after the grid has been rebuilt and
		// repositioned.
		m_ScorllPanelTw.delay = 0.1f;
		m_ScorllPanelTw.Play(true);
		m_ScorllPanelTw.Reset();
	}

	/// <summary>
	/// 카드도감 자세한 팝업
	/// </summary>
	/// <param name="info"></param>
	/// <param name="isEvolutioned"></param>
	public void OpenCollectionPopup(Collection info, bool isEvolutioned = false)
	{
		m_CollectionPopup.Open(info, isEvolutioned);
	}

	public void AppBackButtonClick()
	{			
		// Registered with AppBackButtonManager in OnEnable and removed in OnDisable, so the device
		// back button only reaches this while the panel is active.
		MenuMain.instance.onGotoBack();
	}
}
