/*
 * Shows a purchase box for a beginner package, listing the package rewards in a row of preset
 * slots and putting the store price on the yes button. Open waits until the in-app purchase
 * manager reports it is initialized. ConfirmOpen then reads the package and its price record,
 * builds m_RewardInfoList and passes the price through the base Open, which calls the overridden
 * Render. Render fills the slots from the list and centres the grid on the slots in use. Yes
 * starts the store purchase, first offering guests a choice between buying and binding the
 * account.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class MsgBoxYN_BuyBeginnerPackage : MsgBoxYNBehaviour
{
	/// <summary>
	/// Preset slots that Render fills in order; rewards beyond the slot count are not shown.
	/// </summary>
	public List<GameObject> m_RewardObjList;
	public UIGrid m_Grid;

	public UILabel m_DimensionStoneCntLabel;
	public GameObject m_LebiBalanceObj;
	public UILabel m_LebiBalanceValueLabel;

	crystal m_PackageInfo = null;
	string m_strPrice;

	BasicCash m_PackagePriceInfo = null;
	/// <summary>
	/// Rebuilt on each ConfirmOpen in a fixed order: gold, ticket, GP, FP, card boxes, item boxes,
	/// ST, BP, then the combined stone amount.
	/// </summary>
	List<RewardData> m_RewardInfoList = new List<RewardData>();

	public void Open()
	{
		// ConfirmOpen runs as a callback from CheckInitialized, so the box does not show until the
		// purchase manager is ready.
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(ConfirmOpen);
	}

	void ConfirmOpen()
	{
		m_PackageInfo = SingletonBehaviour<DBManager>.Instance.GetPurchaseCashBeginnerPackage();
		// Without a package or a price record the method returns before Open, so the box stays
		// hidden.
		if (m_PackageInfo == null)
			return;
		m_PackagePriceInfo = Singleton<CashPriceManager>.Instance.GetCashPriceInfo(m_PackageInfo.crystal_id);
		if (m_PackageInfo == null || m_PackagePriceInfo == null)
			return;

		m_RewardInfoList.Clear();

		if (m_PackagePriceInfo.gold > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.GOLD, (int)m_PackagePriceInfo.gold));
		if (m_PackagePriceInfo.ticket > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.TICKET, (int)m_PackagePriceInfo.ticket));
		if (m_PackagePriceInfo.gp > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.GP, (int)m_PackagePriceInfo.gp));
		if (m_PackagePriceInfo.fp > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.FP, (int)m_PackagePriceInfo.fp));

		// card_box_count and item_box_count are read with the same index as their box arrays, so
		// each must be at least as long; entries whose id or count is zero are skipped.
		for (int i = 0; i < m_PackagePriceInfo.card_box.Length; ++i)
		{
			if (m_PackagePriceInfo.card_box[i] > 0 && m_PackagePriceInfo.card_box_count[i] > 0)
				m_RewardInfoList.Add(new RewardData_Box(eRewardType.CARDBOX, (int)m_PackagePriceInfo.card_box[i], m_PackagePriceInfo.card_box_count[i]));
		}
		for (int i = 0; i < m_PackagePriceInfo.item_box.Length; ++i)
		{
			if (m_PackagePriceInfo.item_box[i] > 0 && m_PackagePriceInfo.item_box_count[i] > 0)
				m_RewardInfoList.Add(new RewardData_Box(eRewardType.ITEMBOX, (int)m_PackagePriceInfo.item_box[i], m_PackagePriceInfo.item_box_count[i]));
		}

		if (m_PackagePriceInfo.st > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.ST, (int)m_PackagePriceInfo.st));
		if (m_PackagePriceInfo.bp > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.BP, (int)m_PackagePriceInfo.bp));
		// Stone and bonus become one cash reward; for example, 100 stone and 20 bonus give 120.
		if (m_PackagePriceInfo.stone > 0)
			m_RewardInfoList.Add(new RewardData(eRewardType.CASH, (int)(m_PackagePriceInfo.stone + m_PackagePriceInfo.bonus)));

		m_strPrice = UIUtil.GetPriceText(m_PackageInfo.crystal_id);

		UIUtil.SetLebiBalance(m_LebiBalanceObj, m_LebiBalanceValueLabel);
		// The price string goes in as the yes text ID, with null title and description; the
		// overridden Render writes the yes text directly instead of looking it up.
		Open(OnBuyBeginnerPackage, null, null, m_strPrice, "ms_ui_close");
	}

	/// <summary>
	/// Replaces the base Render entirely, so title, description and close button are not set here.
	/// </summary>
	protected override void Render()
	{
		m_YBtnLabel.text = m_YesTextID;
		m_NBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(m_NoTextID);

		for (int i = 0; i < m_RewardObjList.Count; ++i)
		{
			RenderObj(m_RewardObjList[i], (m_RewardInfoList.Count > i) ? m_RewardInfoList[i] : null);
		}

		// Centres the slots in use: with cellWidth 100 and 3 rewards the grid moves to x = -100,
		// so cells at 0, 100 and 200 end up at -100, 0 and 100.
		int rewardCnt = Mathf.Min(m_RewardObjList.Count, m_RewardInfoList.Count);
		Vector3 gridPos = m_Grid.transform.localPosition;
		gridPos.x = -(m_Grid.cellWidth / 2f) * (rewardCnt - 1);
		m_Grid.transform.localPosition = gridPos;

		if(m_DimensionStoneCntLabel != null)
			UIUtil.SetDimensionStoneCnt(m_PackagePriceInfo.stone + m_PackagePriceInfo.bonus, m_DimensionStoneCntLabel);
	}

	/// <summary>
	/// Slots without data are hidden. Otherwise the child of Reward named after the reward type is
	/// activated, and the method returns if no such child exists.
	/// </summary>
	void RenderObj(GameObject obj, RewardData data)
	{
		if (data == null)
		{
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);

		Transform rewardTrans = null;
		rewardTrans = UIUtil.ActivateChildWithName(obj.transform.Find("Reward"), data.RewardType.ToString());

		if (rewardTrans == null)
			return;

		Transform iconTrans = rewardTrans.Find("RewardIcon");
		UILabel rewardLabel = rewardTrans.Find("RewardLabel").GetComponent<UILabel>();

		// Currency types format a localized text with the amount, ST, BP and ticket show the bare
		// number, and box types show the box name looked up from its id.
		switch (data.RewardType)
		{
			case eRewardType.GOLD:
				rewardLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_Gold"), data.Val);
				break;
			case eRewardType.GP:
				rewardLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_GP"), data.Val);
				break;
			case eRewardType.CASH:
				rewardLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_CRY"), data.Val);
				break;
			case eRewardType.ITEM:
				Item itemInfo = SingletonBehaviour<DBManager>.Instance.GetItem(data.Val);

				{
					SpiritStoneBehaviour stoneIcon = iconTrans.GetComponent<SpiritStoneBehaviour>();
					stoneIcon.StoneInfo = new SpiritStone(0, itemInfo.Key, 1);
				}

				rewardLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(itemInfo.It_na_id_Symbol);
				break;
			case eRewardType.CARD:
				Character charInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(data.Val);

				{
					UISprite iconSprite = iconTrans.GetComponent<UISprite>();
					Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(iconSprite, charInfo);
				}

				rewardLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(charInfo.Ch_Name_ID_Symbol);
				break;
			case eRewardType.FP:
				rewardLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward_FP"), data.Val);
				break;
			case eRewardType.ST:
			case eRewardType.BP:
			case eRewardType.TICKET:
				rewardLabel.text = data.Val.ToString();
				break;
			case eRewardType.CARDBOX:
				Box boxInfo = SingletonBehaviour<DBManager>.Instance.GetBox(data.Val);
				if (boxInfo != null)
				{
					rewardLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_character_{0}", boxInfo.Box_id));
					RewardData_Box rewardInfo = data as RewardData_Box;
					// A count is appended only when it is above one; for example, a count of 3
					// adds a new line followed by x3.
					if (rewardInfo != null && rewardInfo.Cnt > 1)
					{
						rewardLabel.text += string.Format("\nx{0}", rewardInfo.Cnt);
					}
				}
				break;
			case eRewardType.ITEMBOX:
				Boxitem boxItemInfo = SingletonBehaviour<DBManager>.Instance.GetBoxItem(data.Val);
				if (boxItemInfo != null)
				{
					rewardLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_item_{0}", boxItemInfo.Box_id));
					RewardData_Box rewardInfo = data as RewardData_Box;
					if (rewardInfo != null && rewardInfo.Cnt > 1)
					{
						rewardLabel.text += string.Format("\nx{0}", rewardInfo.Cnt);
					}
				}
				break;
		}
	}

	void OnBuyBeginnerPackage()
	{
		// pid is captured in the guest delegate, so continuing as a guest buys the same product;
		// the other choice binds the guest account instead of buying.
		string pid = m_PackageInfo.product_id;
		Debug.Log(string.Format("Beginner Package PID - {0}", pid));
		if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest)
		{
			MsgBoxManager.Instance.MsgBox2Btn_hub.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_contents_title"),
				SingletonBehaviour<DBManager>.Instance.GetText("login_guest_purchase"),
				SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_continue"),
				SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hub_title"),
				delegate () { SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid); },
				delegate () { SingletonBehaviour<NetworkManager>.Instance.HubGuestBind(); });
		}
		else
		{
			SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
		}
	}
}
