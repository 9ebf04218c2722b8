/*
 * Purchase confirmation for a VIP store entry. Open titles the box with the store name, or with
 * the chosen character or item name, and shows the cost. OnBuy closes the picker if it is open and
 * sends a CS_BuyVipStore request through NetworkManager.
 */
using System;
using UnityEngine;

public class MsgBoxYN_VipStoreBuy : MsgBoxYNBehaviour
{
	public MsgBoxSelectItem m_MsgBoxSelectItem;

	public GameObject m_TopIconObj;

	public VipStoreSelectItem m_Item;

	private Vipstore m_StoreInfo;

	private Select m_SelectItem;

	public void Open(Vipstore storeInfo, Select selectItem = null)
	{
		// Returns before storing anything, so a null entry keeps the previous store and selection
		// for OnBuy.
		if (storeInfo == null)
		{
			return;
		}
		this.m_StoreInfo = storeInfo;
		this.m_SelectItem = selectItem;
		string name_id = null;
		if (selectItem == null)
		{
			// Without a selection, the top icon is hidden and the store's category name becomes
			// the title.
			this.m_TopIconObj.SetActive(false);
			name_id = storeInfo.Vip_category_name;
		}
		else
		{
			this.m_TopIconObj.SetActive(true);
			this.m_Item.SetData(selectItem);
			if (selectItem.Sl_category_type == eSlCategoryType.character)
			{
				Character character = DBManager.Instance.GetCharacter(selectItem.Sl_goods_id);
				if (character != null)
				{
					name_id = character.Ch_Name_ID;
				}
			}
			else if (selectItem.Sl_category_type == eSlCategoryType.item)
			{
				Item item = DBManager.Instance.GetItem(selectItem.Sl_goods_id);
				if (item != null)
				{
					name_id = item.It_na_id;
				}
			}
		}
		base.OpenByFullStrDesc(new Action(this.OnBuy), name_id, string.Format(DBManager.Instance.GetText("ui_cashshop_vipsotre_buy_info"), storeInfo.Vip_cost), null, null, false);
	}

	private void OnBuy()
	{
		if (this.m_MsgBoxSelectItem.gameObject.activeSelf)
		{
			this.m_MsgBoxSelectItem.OnClickCloseBtn();
		}
		CS_BuyVipStore cS_BuyVipStore = new CS_BuyVipStore();
		cS_BuyVipStore.vip_category_id = this.m_StoreInfo.Key;
		// Entries bought without a selection send 0 as selection_id.
		cS_BuyVipStore.selection_id = ((this.m_SelectItem != null) ? this.m_SelectItem.Key : 0);
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cS_BuyVipStore);
	}
}
