/*
 * Confirms shop purchases for cash, gold, match-market entries and the ST, BP, inventory and
 * friend categories. Each opener calls the base Open with a lambda or method as the yes callback,
 * then adjusts the description and switches between the currency icon and a category icon. Yes
 * either starts a store purchase or sends a request message to the server.
 */
using UnityEngine;
using System;

public class MsgBoxYN_ShopBehaviour : MsgBoxYNBehaviour
{
	public UISprite m_CashIcon;
	public UISprite m_OtherIcon;

	// 구매하고자 하는 캐시 크리스탈 레코드
	public void OpenBuyCash(BasicCash info)
	{
		Open(() => OnBuyCash(info), "ui_cashshop_chrono_title", null, "ui_cashshop_buy_button");
		// Open renders the description from an empty ID, so the formatted stone count must be
		// written after it.
		m_DescLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_chrono_popup"), info.stone);

		m_CashIcon.gameObject.transform.parent.gameObject.SetActive(true);
		m_CashIcon.gameObject.SetActive(true);
		m_CashIcon.spriteName = Singleton<ResourceManager>.Instance.GetCashSprName(info.id);
		Singleton<ResourceManager>.Instance.SetSpriteOriginScale(m_CashIcon);
		m_OtherIcon.gameObject.SetActive(false);
	}

	// 구매하고자 하는 골드 데이터
	public void OpenBuyGold(Gold GoldData)
	{
		Open(() => OnBuyGold(GoldData), "ui_cashshop_gold_buy", null, "ui_cashshop_buy_button");
		m_DescLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_gold_popup"), GoldData.Gold_number);

		m_CashIcon.gameObject.transform.parent.gameObject.SetActive(true);
		m_CashIcon.gameObject.SetActive(true);
		m_CashIcon.spriteName = Singleton<ResourceManager>.Instance.GetGoldSprName(GoldData.Gold_id);
		Singleton<ResourceManager>.Instance.SetSpriteOriginScale(m_CashIcon);
		m_OtherIcon.gameObject.SetActive(false);
	}

	// 구매하고자 하는 매치마켓 레코드
	public void OpenBuyMatch(BasicMatchMakret data)
	{
		Open(() => OnBuyMatch(data), "ui_cashshop_quest_complete_title", null, "ui_cashshop_buy_button");

		// Price types other than 2 and 1 leave the description as Render set it from an empty ID.
		if (data.price_type == 2)	// 캐시일때
			m_DescLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_quest_content_1"), data.price);
		else if (data.price_type == 1)	// 골드일때
			m_DescLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_quest_content_2"), data.price);

		// Hiding the icon parent removes both icons for match entries.
		m_CashIcon.gameObject.transform.parent.gameObject.SetActive(false);
	}


	public void OpenBuyOther(eShopCategory category)
	{
		// The CASH category returns before anything opens. A category without a case opens with no
		// callback, an empty title and description and no icon name, so yes only closes.
		if (category == eShopCategory.CASH)
			return;


		Action onBuyFunc = null;
		string title_id = null;
		string desc_id = null;
		string icon_name = null;

		switch (category)
		{
		case eShopCategory.ST:
			onBuyFunc = OnBuyST;
			title_id = "ui_cashshop_st_title";
			desc_id = "ui_cashshop_st_popup";
			icon_name = "subMenu_shop_02";
			break;
		case eShopCategory.BP:
			onBuyFunc = OnBuyLP;
			title_id = "ui_cashshop_lp_title";
			desc_id = "ui_cashshop_lp_popup";
			icon_name = "subMenu_shop_03";
			break;
		case eShopCategory.INVENTORY:
			onBuyFunc = OnBuyInventory;
			title_id = "ui_cashshop_inn_title";
			desc_id = "ui_cashshop_inn_popup";
			icon_name = "subMenu_shop_04";
			break;
		case eShopCategory.FRIEND:
			onBuyFunc = OnBuyFriendSlot;
			title_id = "ui_cashshop_friend_title";
			desc_id = "ui_cashshop_friend_popup";
			icon_name = "subMenu_shop_05";
			break;
		}

		Open(onBuyFunc, title_id, desc_id);
		m_CashIcon.gameObject.SetActive(false);
		m_OtherIcon.gameObject.SetActive(true);
		m_OtherIcon.spriteName = icon_name;
		m_OtherIcon.MakePixelPerfect();
	}

	
	void OnBuyCash(BasicCash info)
	{
		// The price record's id selects the purchase record whose product_id goes to the store
		// purchase.
		string pid = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash((int)info.id).product_id;
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
	}

	void OnBuyST()
	{
		CS_ShopST req = new CS_ShopST();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnBuyLP()
	{
		CS_ShopLP req = new CS_ShopLP();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnBuyInventory()
	{
		CS_ShopExtendInven req = new CS_ShopExtendInven();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnBuyGold(Gold GoldData)
	{
		CS_BuyGold req = new CS_BuyGold();
		// Only the gold id goes to the server; the match request likewise carries only the entry
		// index.
		req.id = GoldData.Gold_id;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnBuyMatch(BasicMatchMakret data)
	{
		CS_ShopMatch req = new CS_ShopMatch();
		req.index = data.index;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnBuyFriendSlot()
	{
		CS_ShopExtendFriend req = new CS_ShopExtendFriend();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}
}
