/*
 * Confirmation for choosing a Select entry. Open shows the entry with a prompt built from its
 * character or item name. On confirm, OnSelect closes the picker if it is showing and passes the
 * stored entry to the callback.
 */
using System;
using UnityEngine;

public class MsgBoxYN_SelectItem : MsgBoxYNBehaviour
{
	public MsgBoxSelectItem m_MsgBoxSelectItem;

	public GameObject m_TopIconObj;

	public VipStoreSelectItem m_Item;

	private Select m_SelectItem;

	private Action<Select> m_OnSelectFunc;

	public void Open(Select selectItem, Action<Select> onSelectFunc)
	{
		this.m_SelectItem = selectItem;
		this.m_OnSelectFunc = onSelectFunc;
		// The entry and callback are stored before this check, so a null entry clears the stored
		// one yet opens nothing.
		if (selectItem == null)
		{
			return;
		}
		// Stays empty when the category is neither character nor item, or when the lookup finds
		// nothing.
		string name_id = string.Empty;
		this.m_TopIconObj.SetActive(true);
		this.m_Item.SetData(selectItem);
		if (selectItem.Sl_category_type == eSlCategoryType.character)
		{
			Character character = DBManager.Instance.GetCharacter(selectItem.Sl_goods_id);
			if (character != null)
			{
				name_id = DBManager.Instance.GetText(character.Ch_Name_ID_Symbol);
			}
		}
		else if (selectItem.Sl_category_type == eSlCategoryType.item)
		{
			Item item = DBManager.Instance.GetItem(selectItem.Sl_goods_id);
			if (item != null)
			{
				name_id = DBManager.Instance.GetText(item.It_na_id_Symbol);
			}
		}
		base.OpenByFullStrDesc(new Action(this.OnSelect), null, string.Format(DBManager.Instance.GetText("ui_crystal_first_purchase_choice"), name_id), "ui_select", null, false);
	}

	private void OnSelect()
	{
		if (this.m_MsgBoxSelectItem != null && this.m_MsgBoxSelectItem.gameObject.activeSelf)
		{
			this.m_MsgBoxSelectItem.OnClickCloseBtn();
		}
		if (this.m_OnSelectFunc != null)
		{
			this.m_OnSelectFunc(this.m_SelectItem);
		}
	}
}
