/*
 * VIP store screen. Open reads the reset time from CashPriceManager, and the countdown runs every
 * FixedUpdate until it closes the store by unloading the VIP_STORE sub-scene. OnClickBuyBtn looks
 * up the store entry: fixed entries go straight to BuyItem, while select-type entries first open
 * MsgBoxSelectItem with BuyItem as its callback. BuyItem checks the dimension stone balance and
 * either shows the shortage notice or opens the buy confirmation.
 */
using System;
using UnityEngine;

public class MsgBoxVipStore : MonoBehaviour
{
	public const uint VipStoreeTermSec = 2592000u;

	public MsgBoxSelectItem m_MsgBoxSelectItem;

	public MsgBoxVipStoreNotice m_MsgBoxNotice;

	public MsgBoxYN_VipStoreBuy m_MsgBoxBuy;

	public ShowEffect m_ShowEffect;

	public UISlider m_RemainTimeProgressBar;

	public UILabel m_RemainTimeLabel;

	public VipStoreItem[] m_Items;

	private DateTime m_EndTime;

	public void Open()
	{
		this.m_EndTime = CashPriceManager.Instance.VipStoreResetTime;
		base.gameObject.SetActive(true);
		// Fills the countdown immediately rather than waiting for the first FixedUpdate.
		this.UpdateEndTime();
	}

	public void UpdateRemainCnt(int category_id, int remainCnt)
	{
		VipStoreItem vipStoreItem = null;
		for (int i = 0; i < this.m_Items.Length; i++)
		{
			vipStoreItem = this.m_Items[i];
			// There is no break, so every item with a matching index is updated.
			if (vipStoreItem.m_Index == category_id)
			{
				vipStoreItem.UpdateRemainCnt(remainCnt);
			}
		}
	}

	private bool UpdateEndTime()
	{
		UIUtil.SetRemainTime(this.m_RemainTimeProgressBar, this.m_EndTime, 2592000u, false);
		this.m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime(this.m_EndTime, "ui_pvp_reward_day", "ui_pvp_reward_hour", "ui_pvp_reward_min");
		// Expiry only closes the screen; no stored ID is cleared here.
		if (this.m_RemainTimeProgressBar.sliderValue >= 1f)
		{
			this.OnClickCloseBtn();
			return true;
		}
		return false;
	}

	private void FixedUpdate()
	{
		this.UpdateEndTime();
	}

	public void OnClickBuyBtn(int idx)
	{
		Vipstore vipStore = DBManager.Instance.GetVipStore(idx);
		if (vipStore != null)
		{
			if (vipStore.Vip_type != eVipType.select)
			{
				this.BuyItem(vipStore, null);
			}
			else
			{
				this.m_MsgBoxSelectItem.Open(vipStore, DBManager.Instance.GetSelectItems(vipStore.Vip_id), new Action<Vipstore, Select>(this.BuyItem));
			}
		}
	}

	public void OpenStoneShortagePopup()
	{
		this.m_MsgBoxNotice.Open(null, "ui_cashshop_vipsotre_error_info", true);
	}

	public void OpenErrorPopup()
	{
		this.m_MsgBoxNotice.Open(null, "ui_cashshop_vipsotre_unusual", false);
	}

	private void BuyItem(Vipstore storeInfo, Select selectItem = null)
	{
		// Only a cost above the balance fails; for example, a cost of 50 with 50 stones proceeds.
		if (storeInfo.Vip_cost > PlayerAssetManager.Instance.DimensionStone)
		{
			this.OpenStoneShortagePopup();
			return;
		}
		this.m_MsgBoxBuy.Open(storeInfo, selectItem);
	}

	private void OnClickCloseBtn()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.VIP_STORE, false);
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
