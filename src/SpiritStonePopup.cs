/*
 * Drives the popup for choosing a spirit stone for one card slot. Open records the calling slot
 * and renders its equipped stone. It then either asks the server for the item list or, if the
 * inventory is already loaded, copies and sorts it at once. The sorted copy in m_CachedStoneList
 * is paged into the fixed set of list cells, and the number of cells sets the page size. Clicking
 * a cell opens a detail sub-popup; its buttons, like the evolution button, confirm through the
 * parent's message boxes before sending sell, enchant, equip or evolution requests. An enchant
 * reply plays a coroutine that can be skipped.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Collections;
using UnityEngine;


public class SpiritStonePopup : MonoBehaviour
{
	/// <summary>
	/// Member names must match the option button object names: OnClickSortOptionBtn parses button
	/// names with Enum.Parse, and OnClickSortCategoryBtn compares ToString against them.
	/// </summary>
	public enum eSortCategory
	{
		ELEMENT = 1,
		RARITY,
	}

	/// <summary>
	/// The values are +1 and -1 so that Compare can multiply by them to flip the order, and
	/// OnClickSortTypeBtn can toggle by negating.
	/// </summary>
	public enum eSortType
	{
		HIGH = 1,
		LOW = -1,
	}

	/// <summary>
	/// Assigned in Open and cleared in OnDisable.
	/// </summary>
	public static SpiritStonePopup Instance { get; private set; }

	public SpiritStoneSlotBehaviour m_EquipedSpiritStoneSlot;
	public UILabel m_SlotTitleLabel;
	public UISprite m_SlotExpMainGauge;
	public UISprite m_SlotExpPlusGauge;
	public UILabel m_SlotNameLabel;
	public List<GameObject> m_SlotSkillObjList;
	public GameObject m_EvolutionBtnObj;

	public UIButton m_SortCategoryBtn;
	public UISprite m_SortTypeBtnHighLowIcon;

	public GameObject m_SortOptionListObj;

	public GameObject m_SpiritStoneListObj;
	public List<SpiritStoneBehaviour> m_StoneContentList;
	public UILabel m_StoneCntLabel;
	public UILabel m_PageLabel;
	public UIButton m_PrevBtn;
	public UIButton m_NextBtn;

	public GameObject m_AdditionPopupObj;
	public UILabel m_AdditionPopupTitleLabel;
	public UILabel m_SellPriceLabel;
	public SpiritStoneBehaviour m_SelectedStone;
	public UILabel m_SelectedStoneNameLabel;
	public List<GameObject> m_SelectedStoneSkillObjList;
	public UILabel m_EnchantNoticeLabel;
	public UIButton m_EnchantBtn;
	public UIButton m_ChangeBtn;
	public GetGoldGpDisplayBehaviour m_GetGoldGpDisplay;

	public GameObject m_ScreenCoverBtnObj;


	public SpiritStoneSlotBehaviour Caller { get { return m_Caller; } }
	/// <summary>
	/// The slot that opened the popup. Its element, equipped stone, slot index and parent card
	/// popup are all read through it, so every handler expects Open to have run first.
	/// </summary>
	private SpiritStoneSlotBehaviour m_Caller;
	/// <summary>
	/// Set true by EnchantResultRoutine once its setup is done, and false again when it ends;
	/// OnClickScreenCover does nothing while it is false.
	/// </summary>
	private bool IsCanSkipEnchantResultPerform { get; set; }

	/// <summary>
	/// Built from the equipped stone just before the enchant request. The result animation compares
	/// its level with the updated stone's level to decide whether to play level-up effects.
	/// </summary>
	private SpiritStone m_PerformStone;
	/// <summary>
	/// Sorted snapshot of the inventory's stones; paging and cell filling read only from this list.
	/// </summary>
	private List<SpiritStone> m_CachedStoneList = new List<SpiritStone>();
	/// <summary>
	/// Full gauge width, read from the main gauge's x scale in Init and used as the length a rate
	/// of 1 maps to.
	/// </summary>
	private float m_MaxExpGaugeLen;


	//페이지
	private int m_CurPage = 1;
	public int CurPage
	{
		get
		{
			return m_CurPage;
		}
		private set
		{
			// Clamps to the range 1..MaxPage, with Min applied before Max, so an empty list
			// (MaxPage 0) still lands on page 1. With 3 pages, setting 0 gives 1 and setting 4
			// gives 3. Every assignment, including ResetPage after a sort, also refreshes the
			// prev/next buttons and re-renders the cells.
			int maxPage = MaxPage;
			m_CurPage = Mathf.Min(maxPage, value);
			m_CurPage = Mathf.Max(1, m_CurPage);

			UIButtonExt.SetEnableWithOtherWidgets(m_PrevBtn, m_CurPage > 1, bImmediate: false);
			UIButtonExt.SetEnableWithOtherWidgets(m_NextBtn, m_CurPage < maxPage, bImmediate: false);

			RenderList(true);
		}
	}

	public int MaxPage
	{
		get
		{
			// Ceiling division: 23 stones with 10 cells gives 2 + 1 = 3 pages, and 0 stones gives
			// 0. At least one list cell is required.
			return m_CachedStoneList.Count / StoneCntPerPage + (m_CachedStoneList.Count % StoneCntPerPage > 0 ? 1 : 0);
		}
	}
	private int StartIdx
	{
		get
		{
			// Index of the first stone on the current page; for example page 3 with 10 cells
			// starts at 20.
			return (CurPage - 1) * StoneCntPerPage;
		}
	}
	public int StoneCntPerPage
	{
		get
		{
			// Page size is the number of cell behaviours assigned in the inspector.
			return m_StoneContentList.Count;
		}
	}
	//

	//정렬
	private eSortCategory m_SortCategory = eSortCategory.ELEMENT;
	private eSortType m_SortType = eSortType.HIGH;
	private Dictionary<eSortCategory, Comparison<SpiritStone>> m_SortFuncDic = new Dictionary<eSortCategory, Comparison<SpiritStone>>();
	private Dictionary<eSortType, string> m_SortTypeBtnSprDic = new Dictionary<eSortType, string>();
	static private Color m_SelectedCategoryColor = new Color(0.305882353f, 0.823529412f, 0.996078431f);
	private Dictionary<eSortCategory, string> m_SortCategoryStrDic = new Dictionary<eSortCategory, string>();





	//

	bool IsInit { get; set; }

	private void Start()
	{

	}


	/// <summary>
	/// The IsInit guard keeps the dictionaries from being filled twice, which Add would reject. It
	/// also reads the gauge length only once, before any rescaling.
	/// </summary>
	private void Init()
	{
		if (IsInit == false)
		{
			IsInit = true;

			m_SortFuncDic.Add(eSortCategory.ELEMENT, SortByElement);
			m_SortFuncDic.Add(eSortCategory.RARITY, SortByValue);

			m_SortTypeBtnSprDic.Add(eSortType.HIGH, "thumb_listBox_alignUp");
			m_SortTypeBtnSprDic.Add(eSortType.LOW, "thumb_listBox_alignDown");

			m_SortCategoryStrDic.Add(eSortCategory.ELEMENT, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_array_attribute"));
			// The rarity option has no label text; RefreshSortCategoryBtn shows the Stars object
			// for it instead.
			m_SortCategoryStrDic.Add(eSortCategory.RARITY, string.Empty);

			m_MaxExpGaugeLen = m_SlotExpMainGauge.transform.localScale.x;

		}
	}
	public void RenderList(bool bIncludePage = true)
	{
		int startIdx = StartIdx;
		int actualIdx = 0;
		// Cells beyond the end of the list get null. With 23 stones, 10 cells and page 3, cells
		// 0-2 hold stones 20-22 and cells 3-9 are cleared.
		for (int i = 0; i < StoneCntPerPage; i++)
		{
			actualIdx = startIdx + i;
			SpiritStone stone = m_CachedStoneList.Count > actualIdx ? m_CachedStoneList[actualIdx] : null;
			m_StoneContentList[i].StoneInfo = stone;
		}

		if (bIncludePage)
		{
			m_PageLabel.text = string.Format("{0} / {1}", CurPage, MaxPage);
		}
	}

	/// <summary>
	/// With HIGH (+1) the larger value sorts first, and LOW reverses this. For example, Compare(5,
	/// 3) is -1 under HIGH and 1 under LOW. Equal values give 0. When no type is passed, the
	/// current m_SortType is used.
	/// </summary>
	int Compare(int a, int b, eSortType? sortType = null)
	{
		if (sortType.HasValue == false)
		{
			sortType = this.m_SortType;
		}
		if (a == b)
		{
			return 0;
		}
		return (a > b ? -1 : 1) * (int)sortType;
	}
	/// <summary>
	/// Stones of the calling slot's element always come first, because HIGH is fixed here whatever
	/// the toggle says.
	/// </summary>
	int SortyBySloteElement(SpiritStone a, SpiritStone b)
	{
		int ret = Compare(a.ItemInfo.It_Element == m_Caller.Element ? 1 : 0,
						  b.ItemInfo.It_Element == m_Caller.Element ? 1 : 0, eSortType.HIGH);
		return ret;
	}
	/// <summary>
	/// Final tiebreak by ID, always descending so the order stays deterministic.
	/// </summary>
	int SortByID(SpiritStone a, SpiritStone b)
	{
		int ret = Compare(a.ID, b.ID, eSortType.HIGH);
		return ret;
	}
	/// <summary>
	/// Rarity order follows the toggle; ties fall through to ID.
	/// </summary>
	int SortByValue(SpiritStone a, SpiritStone b)
	{
		int ret = Compare(a.ItemInfo.It_Value, b.ItemInfo.It_Value);
		if (ret != 0)
		{
			return ret;
		}
		else
		{
			return SortByID(a, b);
		}
	}
	/// <summary>
	/// Element order: the caller's element first, then the element's enum value in the toggled
	/// direction, then SortByValue.
	/// </summary>
	int SortByElement(SpiritStone a, SpiritStone b)
	{
		int ret = SortyBySloteElement(a, b);
		if (ret == 0)
		{
			ret = Compare((int)a.ItemInfo.It_Element, (int)b.ItemInfo.It_Element);
		}
		if (ret != 0)
		{
			return ret;
		}
		else
		{
			return SortByValue(a, b);
		}
	}





	/// <summary>
	/// Init has to run before RefreshSortCategoryBtn and RefreshSortTypeBtn, since both index
	/// dictionaries that Init fills. When the inventory isn't loaded, the list stays hidden until
	/// OnRecvSpiritStoneList shows it.
	/// </summary>
	public void Open(SpiritStoneSlotBehaviour caller)
	{
		Init();
		Instance = this;
		m_Caller = caller;
		gameObject.SetActive(true);

		RenderEquipedSlot();

		RefreshSortCategoryBtn();
		RefreshSortTypeBtn();

		if (Singleton<SpiritStoneInventory>.Instance.IsInit == false)
		{
			m_SpiritStoneListObj.SetActive(false);
			CS_Item_List msg = new CS_Item_List();
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
		}
		else
		{
			OnRecvSpiritStoneList();
		}
	}
	/// <summary>
	/// Resets transient state so the next Open starts on the list view, with no sub-popup, sort
	/// menu, screen cover or running enchant animation.
	/// </summary>
	private void OnDisable()
	{
		Instance = null;


		m_GetGoldGpDisplay.Stop();
		StopAllCoroutines();
		m_ScreenCoverBtnObj.SetActive(false);
		IsCanSkipEnchantResultPerform = false;

		m_SlotExpPlusGauge.gameObject.SetActive(false);
		m_SortOptionListObj.SetActive(false);
		m_AdditionPopupObj.SetActive(false);
		m_SpiritStoneListObj.SetActive(true);

	}

	public void OnRecvSpiritStoneList()
	{
		m_SpiritStoneListObj.SetActive(true);

		// Copies the inventory's values into a new list so sorting leaves the inventory untouched.
		// SortList then resets to page 1, which renders the cells.
		m_CachedStoneList = new List<SpiritStone>(Singleton<SpiritStoneInventory>.Instance.SpiritStones.Values);
		SortList();
		m_StoneCntLabel.text = Singleton<SpiritStoneInventory>.Instance.SpiritStoneCntStr;
	}

	private void SortList()
	{
		// List.Sort is not stable, so the comparers end in an ID tiebreak to keep the order fixed.
		m_CachedStoneList.Sort(m_SortFuncDic[m_SortCategory]);
		ResetPage();
	}
	private void ResetPage()
	{
		CurPage = 1;
	}


	private void StartLvUpEffect()
	{
		CSoundManager.Instance.PlaySound("snd_upgrade_levelup", true);
	}

	private void RenderEquipedSlot()
	{
		// Mirrors the caller's element, stone and slot index into the header slot, with lastOpen
		// false and stones enabled.
		m_EquipedSpiritStoneSlot.SetData(m_Caller.Element, m_Caller.StoneInfo, m_Caller.SlotIdx, false, true);

		SpiritStone stoneInfo = m_Caller.StoneInfo;

		// The title label shows only while the slot is empty.
		m_SlotTitleLabel.gameObject.SetActive(stoneInfo == null);

		RenderStoneSlot(stoneInfo, null, m_SlotNameLabel, m_SlotSkillObjList);

		RenderExpMainGauge(stoneInfo);

		// Offered only for a max-level stone whose It_Value is below 6.
		m_EvolutionBtnObj.SetActive(stoneInfo != null && stoneInfo.IsMaxLv && stoneInfo.ItemInfo.It_Value < 6);
    }

    private void RenderExpMainGauge(SpiritStone stoneInfo)
	{
		if (stoneInfo != null)
		{
			Vector3 scl = m_SlotExpMainGauge.transform.localScale;
			m_SlotExpMainGauge.transform.localScale = scl;
		}
	}

	/// <summary>
	/// Shared by the header, the detail sub-popup and the enchant animation; passing null for stone
	/// skips updating a stone behaviour. Row i shows the i-th skill id's description at the stone's
	/// level and hides when there is none. Each visible row after the first is placed relative to
	/// the row before it, with a gap of 5.
	/// </summary>
	private void RenderStoneSlot(SpiritStone stoneInfo, SpiritStoneBehaviour stone, UILabel nameLabel, List<GameObject> skillObjList)
	{
		if (stone != null)
		{
			stone.StoneInfo = stoneInfo;
		}

		if (stoneInfo != null)
		{
			nameLabel.text = string.Format("[FFFFFF]{0}[-]{1}", stoneInfo.LvStr, SingletonBehaviour<DBManager>.Instance.GetText(stoneInfo.ItemInfo.It_na_id_Symbol));
			for (int i = 0; i < skillObjList.Count; i++)
			{
				Skill skill = stoneInfo.ItemInfo.It_Skill_ids.Count > i ? SingletonBehaviour<DBManager>.Instance.GetSkill(stoneInfo.ItemInfo.It_Skill_ids[i]) : null;
				GameObject obj = skillObjList[i];

				if (skill == null)
				{
					obj.SetActive(false);
				}
				else
				{
					obj.SetActive(true);

					obj.transform.Find("Label").GetComponent<UILabel>().text = skill.GetDescStr(1, stoneInfo.Lv);

					if (i > 0)
					{
						UIUtil.RepositionObj(skillObjList[i - 1].transform, obj.transform, 5);
					}
				}
			}
		}
		else
		{
			// An empty slot shows the empty text and hides every skill row.
			nameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_item_main_empty");
			foreach (GameObject obj in skillObjList)
			{
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 버튼 클릭
	/// </summary>
	private void OnClickPrevBtn()
	{
		// The CurPage setter clamps, so a click at either end simply re-renders the same page.
		--CurPage;
	}
	private void OnClickNextBtn()
	{
		++CurPage;
	}


	private void RefreshSortTypeBtn()
	{
		m_SortTypeBtnHighLowIcon.spriteName = m_SortTypeBtnSprDic[m_SortType];
	}
	private void OnClickSortTypeBtn()
	{

		// Toggles by negation: HIGH (1) becomes LOW (-1) and back. The list is then re-sorted and
		// returned to page 1.
		m_SortType = (eSortType)(-1 * (int)m_SortType);

		RefreshSortTypeBtn();
		SortList();
	}


	private void RefreshSortCategoryBtn()
	{
		m_SortCategoryBtn.transform.Find("Label").GetComponent<UILabel>().text = m_SortCategoryStrDic[m_SortCategory];
		m_SortCategoryBtn.transform.Find("Stars").gameObject.SetActive(m_SortCategory == eSortCategory.RARITY);
	}

	private void OnClickSortCategoryBtn()
	{
		m_SortOptionListObj.SetActive(true);

		// Highlights the option button whose name equals the current category, both its OnCtrls
		// object and its label colour, and skips CloseBtn.
		UIButtonMessage[] btn = m_SortOptionListObj.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage curBtn in btn)
		{
			if (curBtn.name == "CloseBtn")
			{
				continue;
			}
			bool isActive = m_SortCategory.ToString() == curBtn.name;
			curBtn.transform.Find("OnCtrls").gameObject.SetActive(isActive);
			GameObject label = curBtn.transform.Find("Label").gameObject;
			UIWidget[] w = label.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget curW in w)
			{
				curW.color = isActive ? m_SelectedCategoryColor : Color.white;
			}

		}

	}

	private void OnClickSortOptionBtn(GameObject btnObj)
	{
		// Enum.Parse throws if the clicked button's name isn't an eSortCategory member.
		m_SortCategory = (eSortCategory)Enum.Parse(typeof(eSortCategory), btnObj.name);
		OnClickSortOptionCloseBtn();
		RefreshSortCategoryBtn();
		SortList();
	}

	private void OnClickSortOptionCloseBtn()
	{
		m_SortOptionListObj.SetActive(false);

	}
	private void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}

	// 스톤 리스트
	private void OnClickStoneListContent(GameObject contentObj)
	{
		// Cell objects must be named by their index ("0", "1", ...) because the name is parsed to
		// find the cell. Clicks on empty cells do nothing.
		int listIdx = int.Parse(contentObj.name);
		SpiritStoneBehaviour stone = m_StoneContentList[listIdx];
		if (stone.StoneInfo != null)
		{
			m_SpiritStoneListObj.SetActive(false);
			m_AdditionPopupObj.SetActive(true);
			bool isCalledElementSame = m_Caller.Element == stone.StoneInfo.ItemInfo.It_Element;

			// Four title texts, chosen by whether the element matches and whether the slot already
			// holds a stone.
			m_AdditionPopupTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(isCalledElementSame
				? m_Caller.StoneInfo == null ? "ui_item_select_equip" : "ui_item_select_enchg"
				: m_Caller.StoneInfo == null ? "ui_item_select_equip_nope" : "ui_item_select_enchg_nope");
			m_SellPriceLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_select_sell_info"), stone.StoneInfo.ItemInfo.It_Selling_Price);
			RenderStoneSlot(stone.StoneInfo, m_SelectedStone, m_SelectedStoneNameLabel, m_SelectedStoneSkillObjList);


			//합성버튼 enabled
			bool bCanEnchant = !(m_Caller.StoneInfo == null);

			UIButtonExt.SetEnableWithLabel(m_EnchantBtn, bCanEnchant, true);

			//장착버튼 이름
			m_ChangeBtn.GetComponentInChildren<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(m_Caller.StoneInfo == null ? "ui_item_select_bt_equip" : "ui_n_button_change");

			//장착버튼 enabled
			UIButtonExt.SetEnableWithLabel(m_ChangeBtn, isCalledElementSame, true);

			//합성 - 돈필요함 정보창
			m_EnchantNoticeLabel.text = bCanEnchant
				? string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_select_enc_info"), NumValCalculator.CalcSpiritStoneEnchantPrice(m_Caller.StoneInfo))
				: string.Empty;

			//게이지 미리보임
			float rate = 0;
			if (bCanEnchant)
			{
				// Preview rate is the selected stone's base exp over the equipped stone's needed
				// exp; for example, 30 / 120 gives 0.25.
				rate = (float)stone.StoneInfo.ItemInfo.It_Base_Exp / m_Caller.StoneInfo.ItemInfo.It_Need_Exp;
			}
			SetPlusExpGauge(rate);

		}

	}

	private void SetPlusExpGauge(float rate)
	{
		rate = 0;
		// A zero rate hides the plus gauge and leaves its transform untouched.
		if (rate == 0)
		{
			m_SlotExpPlusGauge.gameObject.SetActive(false);
			return;
		}

		Transform tr = m_SlotExpPlusGauge.transform;
		Vector3 scl = tr.localScale;
		// Width is rate times the full gauge length from Init, and the left edge sits one unit
		// inside the main gauge's right end.
		scl.x = rate * m_MaxExpGaugeLen;
		tr.localScale = scl;

		Vector3 pos = tr.localPosition;
		pos.x = m_SlotExpMainGauge.transform.localPosition.x + m_SlotExpMainGauge.transform.localScale.x - 1;
		tr.localPosition = pos;

		m_SlotExpPlusGauge.gameObject.SetActive(true);
	}


	/// <summary>
	/// Returns from the detail view to the list and hides any exp preview.
	/// </summary>
	private void OnClickAddPopupCloseBtn()
	{
		m_SlotExpPlusGauge.gameObject.SetActive(false);

		m_AdditionPopupObj.SetActive(false);
		m_SpiritStoneListObj.SetActive(true);
	}
	private void OnClickAddPopupSellBtn()
	{
		// The sell price is formatted into the caution text, and OnConfirmSell runs only if the
		// player accepts.
		m_Caller.m_Parent.m_MsgBoxYN.OpenByFullStrDesc(OnConfirmSell, "ui_ch_menu_sell"
			, string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_select_sell_caution"), m_SelectedStone.StoneInfo.ItemInfo.It_Selling_Price),
			"ui_ch_menu_sell");
	}
	private void OnConfirmSell()
	{
		CS_Item_Sell msg = new CS_Item_Sell();
		// Only the selected stone's handle is written, into the first entry of the sell list.
		msg.sell_item_sid[0] = m_SelectedStone.StoneInfo.Handle;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);

		OnClickAddPopupCloseBtn();
	}
	private void OnClickAddPopupEnchantBtn()
	{
		// A max-level stone can't be enchanted, so a notice replaces the confirmation.
		if (m_Caller.StoneInfo.IsMaxLv)
		{
			m_Caller.m_Parent.m_MsgBoxNotice.Open(null, "ui_main_enc_nope", "ui_main_enc_nope_info");
		}
		else
		{
			m_Caller.m_Parent.m_MsgBoxYN.Open(OnConfirmEnchant, "ui_item_select_enc_check", "ui_item_select_enc_caution", "ui_item_select_bt_enchant");
		}
	}
	private void OnConfirmEnchant()
	{
		// Snapshot taken before the request so that EnchantResultRoutine can later compare the old
		// level with the updated one.
		m_PerformStone = new SpiritStone(m_Caller.StoneInfo);

		CS_Item_Enchant msg = new CS_Item_Enchant();
		msg.item_sid = m_SelectedStone.StoneInfo.Handle;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);

		OnClickAddPopupCloseBtn();
	}

	/// <summary>
	/// Scans the card's other slots, skipping the caller's own slot, for a stone with the same icon
	/// word; slots without a stone or item info are ignored.
	/// </summary>
	private bool HasSpiritStoneSameWord(int word)
	{
		InvenCard cardInfo = m_Caller.m_Parent.CardInfo;
		for (int i = 0, cnt = cardInfo.CharInfo.SpiritStoneSlotCnt; i < cnt; i++)
		{
			if (i == m_Caller.SlotIdx)
			{
				continue;
			}
			SpiritStone stone = cardInfo.GetSpiritStone(i);
			if (stone != null && stone.ItemInfo != null && stone.ItemInfo.It_Icon_word == word)
			{
				return true;
			}
		}

		return false;
	}



	private void OnClickAddPopupChangeBtn()
	{
		// Equipping a duplicate word is refused, with a different notice text for unique stones.
		if (HasSpiritStoneSameWord(m_SelectedStone.StoneInfo.ItemInfo.It_Icon_word))
		{
			m_Caller.m_Parent.m_MsgBoxNotice.Open(null, "ui_item_select_equip_nope",
				m_SelectedStone.StoneInfo.ItemInfo.IsUnique ? "ui_main_equip_nope_unique" : "ui_main_equip_nope");
			return;
		}

		// An empty slot gets the equip confirmation; an occupied one gets the change confirmation.
		if (m_Caller.StoneInfo == null)
		{
            m_Caller.m_Parent.m_MsgBoxYN.Open(OnConfirmChange, "ui_item_select_bt_equip", "ui_item_select_equip_caution", "ui_item_select_bt_equip");
		}
		else
		{
			m_Caller.m_Parent.m_MsgBoxYN.Open(OnConfirmChange, "ui_item_select_change_check", "ui_item_select_change_caution", "ui_n_button_change");
		}




	}

	//장착버튼
	private void OnConfirmChange()
	{
		// The request names the stone by handle, plus the card handle and slot index.
		CS_Item_Equip msg = new CS_Item_Equip();
		msg.item_sid = m_SelectedStone.StoneInfo.Handle;
		msg.card_sid = m_Caller.m_Parent.CardInfo.Handle;
		msg.slot = m_Caller.SlotIdx;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);

		OnClickAddPopupCloseBtn();
	}

	//진화
	private void OnClickEvolutionBtn()
	{
		m_Caller.m_Parent.m_MsgBoxYN.OpenByFullStrDesc(OnConfirmEvolution, "ui_item_select_evol_check",
			string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_select_evol_caution"),
			NumValCalculator.CalcSpiritStoneEvolutionPrice(m_Caller.StoneInfo.ItemInfo)), "ui_item_main_bt_evol");
	}
	private void OnConfirmEvolution()
	{
		// Identifies the target only by card handle and slot index.
		CS_Item_Evol msg = new CS_Item_Evol();
		msg.card_sid = m_Caller.m_Parent.CardInfo.Handle;
		msg.slot = m_Caller.SlotIdx;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
	}

	public void StartGetGoldGpDisplay(int gold, int gp = 0)
	{
		m_GetGoldGpDisplay.Open(gold, gp);
	}

	private void OnClickGetGoldGpDisplay()
	{
		m_GetGoldGpDisplay.OnClick();
	}

	/// <summary>
	/// Skips the animation: stops the coroutine, hides the cover, plays the level-up sound if the
	/// equipped stone's level is above the snapshot, then renders the final state.
	/// </summary>
	private void OnClickScreenCover()
	{
		if (IsCanSkipEnchantResultPerform == false)
		{
			return;
		}
		StopAllCoroutines();
		m_ScreenCoverBtnObj.SetActive(false);
		IsCanSkipEnchantResultPerform = false;
		SpiritStone stoneInfo = m_Caller.StoneInfo;

		if (stoneInfo.Lv > m_PerformStone.Lv)
		{
			StartLvUpEffect();
		}

		RenderEquipedSlot();

	}

	//강화 했을떄 경험치부터 보여주기
	public void OnRecvEnchant()
	{
		// The cover blocks input during the animation; skipping becomes possible only after the
		// routine sets the flag.
		IsCanSkipEnchantResultPerform = false;

		m_ScreenCoverBtnObj.SetActive(true);
		StartCoroutine(EnchantResultRoutine());
	}

	public void OnAppBackButtonClick()
	{
		if (m_SortOptionListObj.activeSelf)
		{
			OnClickSortOptionCloseBtn();
		}
		else if (m_AdditionPopupObj.activeSelf)
		{
			OnClickAddPopupCloseBtn();
		}
		else
		{
			OnClickCloseBtn();
		}
	}

	/// <summary>
	/// Refreshes the list first, then each pass spends 0.75 seconds stepping the gauge. If the
	/// updated stone's level is above the snapshot's, it plays the level-up effect, rebuilds the
	/// snapshot from the updated stone and re-renders the name and skills. Otherwise the loop ends,
	/// and the final state is rendered and the cover removed.
	/// </summary>
	private IEnumerator EnchantResultRoutine()
	{
		SpiritStone baseStone = m_Caller.StoneInfo;

		int remainExp = 0;

		OnRecvSpiritStoneList();

		//======================================================================================================
		const float intervalPerLvForThisLoop = 0.75f;//single value
		bool bNeedLvUp = false;
		int targetExpForThisLoop = 0;
		float targetTimeForThisLoop = 0;

		float prevExp = 0;
		float expPerSec = 0;
		float prevTime = 0;
		//======================================================================================================

		IsCanSkipEnchantResultPerform = true;

		yield return null;
		while (true)
		{
			bNeedLvUp = baseStone.Lv > m_PerformStone.Lv;
			// Exp per second needed to cover this pass's gap in exactly 0.75 seconds.
			expPerSec = (targetExpForThisLoop - prevExp) / intervalPerLvForThisLoop;
			prevTime = Time.time;
			targetTimeForThisLoop = prevTime + intervalPerLvForThisLoop;

			while (true)
			{
				yield return null;
				float curTime = Time.time;
				bool isEnd = false;
				// Each frame advances the displayed exp by rate times the elapsed time until the
				// pass deadline; the final frame only renders.
				if (curTime >= targetTimeForThisLoop)
				{
					isEnd = true;
				}
				else
				{
					prevExp += expPerSec * (curTime - prevTime);
					prevTime = curTime;
				}

				RenderExpMainGauge(m_PerformStone);

				if (isEnd)
				{
					break;
				}
			}

			if (bNeedLvUp)
			{
				StartLvUpEffect();
				m_PerformStone = new SpiritStone(baseStone);
				RenderStoneSlot(m_PerformStone, null, m_SlotNameLabel, m_SlotSkillObjList);
			}
			else
			{
				break;
			}
		}

		RenderEquipedSlot();

		IsCanSkipEnchantResultPerform = false;
		m_ScreenCoverBtnObj.SetActive(false);
	}
}
