/*
 * Paged picker over a list of Select entries, shown in a fixed set of VipStoreSelectItem slots
 * with element filter checkboxes and arrow buttons. Open stores the full list and a click
 * callback. FilterElement narrows m_CurDataList by sub-category and resets to page 0. SetPage
 * clamps the page and calls RenderItems to fill the slots. A click on a filled slot hands the
 * store info and the chosen entry to the callback, and a long press opens a card or stone info
 * popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MsgBoxSelectItem : MonoBehaviour
{
	public UILabel m_TitleNameLabel;

	public List<VipStoreSelectItem> m_Items;

	public UIButton m_LeftArrowBtn;

	public UIButton m_RightArrowBtn;

	public UICheckbox m_StartCheckbox;

	public StoneCollectionPopupBehaviour m_StonePopup;

	private Action<Vipstore, Select> m_OnClickItemFunc;

	private Vipstore m_StoreInfo;

	/// <summary>
	/// This is the caller's list itself; m_CurDataList starts out as the same reference.
	/// </summary>
	private List<Select> m_AllDataList;

	/// <summary>
	/// Either the same object as m_AllDataList when no filter is active, or a list owned by this
	/// box holding the filtered entries.
	/// </summary>
	private List<Select> m_CurDataList;

	private int m_CurPage;

	public void Open(Vipstore storeInfo, List<Select> dataList, Action<Vipstore, Select> onClickItemFunc)
	{
		this.m_OnClickItemFunc = onClickItemFunc;
		base.gameObject.SetActive(true);
		this.m_StoreInfo = storeInfo;
		if (storeInfo != null)
		{
			this.m_TitleNameLabel.text = DBManager.Instance.GetText(storeInfo.Vip_category_name_Symbol);
		}
		this.m_AllDataList = dataList;
		this.m_CurDataList = dataList;
		// If the checkbox has started and is checked, the all filter is applied directly; if it
		// has started but is unchecked, it is checked instead. If it has not started, nothing is
		// rendered here.
		if (this.m_StartCheckbox.isStarted)
		{
			if (this.m_StartCheckbox.isChecked)
			{
				this.FilterElement(eChElement.nothing);
			}
			else
			{
				this.m_StartCheckbox.isChecked = true;
			}
		}
	}

	public void Open(string titleTxt, List<Select> dataList, Action<Vipstore, Select> onClickItemFunc)
	{
		this.m_TitleNameLabel.text = titleTxt;
		// Passing null store info skips the title lookup, so the text set above stays.
		this.Open((Vipstore)null, dataList, onClickItemFunc);
	}

	private void SetPage(int page, bool bForced = false)
	{
		// FilterElement forces this call because page 0 may already be current while the list has
		// changed.
		if (!bForced && page == this.m_CurPage)
		{
			return;
		}
		int count = this.m_Items.Count;
		// Last page index is ceil(count / slots) - 1; for example 13 entries on 6 slots gives 2.
		// An empty list gives -1; the clamp bound is raised to 0, so page is 0 with both arrows disabled.
		int num = this.m_CurDataList.Count / count + ((this.m_CurDataList.Count % count <= 0) ? 0 : 1) - 1;
		this.m_CurPage = Mathf.Clamp(page, 0, Mathf.Max(num, 0));
		this.m_LeftArrowBtn.isEnabled = (this.m_CurPage > 0);
		this.m_RightArrowBtn.isEnabled = (this.m_CurPage < num);
		this.RenderItems();
	}

	private void RenderItems()
	{
		int count = this.m_Items.Count;
		Select data = null;
		int num = 0;
		for (int i = 0; i < count; i++)
		{
			// Slot i shows entry page × slots + i, or null past the end; for example, page 2 with
			// 6 slots and 13 entries puts entry 12 in slot 0 and clears slots 1 to 5.
			num = this.m_CurPage * count + i;
			data = ((num >= this.m_CurDataList.Count) ? null : this.m_CurDataList[num]);
			this.m_Items[i].SetData(data);
		}
	}

	private void OnActivateAllFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.nothing);
		}
	}

	private void OnActivateFireFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.fire);
		}
	}

	private void OnActivateWindFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.wind);
		}
	}

	private void OnActivateElectricFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.electric);
		}
	}

	private void OnActivateLightFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.light);
		}
	}

	private void OnActivateDarknessFilterBtn(bool isChecked)
	{
		if (isChecked)
		{
			this.FilterElement(eChElement.darkness);
		}
	}

	private void FilterElement(eChElement element)
	{
		if (element == eChElement.nothing)
		{
			this.m_CurDataList = this.m_AllDataList;
			this.SetPage(0, true);
		}
		else
		{
			// A fresh list is made while m_CurDataList still shares the caller's list, so Clear
			// never empties that list; later filters reuse and clear the owned list.
			if (this.m_CurDataList == this.m_AllDataList)
			{
				this.m_CurDataList = new List<Select>();
			}
			else
			{
				this.m_CurDataList.Clear();
			}
			foreach (Select current in this.m_AllDataList)
			{
				if (current.Sl_sub_category_Enum == element)
				{
					this.m_CurDataList.Add(current);
				}
			}
			this.SetPage(0, true);
		}
	}

	public void OnClickCloseBtn()
	{
		// Only deactivates the object; the confirmation boxes call this to dismiss the picker
		// after a choice.
		base.gameObject.SetActive(false);
	}

	private void OnClickLeftArrowBtn()
	{
		this.SetPage(this.m_CurPage - 1, false);
	}

	private void OnClickRightArrowBtn()
	{
		this.SetPage(this.m_CurPage + 1, false);
	}

	private void OnClickItem(GameObject obj)
	{
		VipStoreSelectItem component = obj.GetComponent<VipStoreSelectItem>();
		// Empty slots hold null data and ignore clicks.
		if (component == null || component.Data == null)
		{
			return;
		}
		if (this.m_OnClickItemFunc != null)
		{
			this.m_OnClickItemFunc(this.m_StoreInfo, component.Data);
		}
	}

	private void OnLongPressItem(GameObject obj)
	{
		VipStoreSelectItem component = obj.GetComponent<VipStoreSelectItem>();
		if (component != null && component.Data != null)
		{
			// Builds a throwaway card or stone from the goods ID just to show its info; other
			// category types do nothing.
			if (component.Data.Sl_category_type == eSlCategoryType.character)
			{
				MsgBoxManager.Instance.CardInfoPopup.Open(new InvenCard(0L, component.Data.Sl_goods_id, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false), false, true, null, true, false, false, false, true);
			}
			else if (component.Data.Sl_category_type == eSlCategoryType.item)
			{
				this.m_StonePopup.OpenStoneInfo(new SpiritStone(0L, component.Data.Sl_goods_id, 1, false));
			}
		}
	}

	private void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	private void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	private void AppBackButtonClick()
	{
		this.OnClickCloseBtn();
	}
}
