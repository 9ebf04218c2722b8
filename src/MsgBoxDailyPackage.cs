/*
 * Shows the daily package popup. Open waits for the in-app purchase manager's CheckInitialized
 * callback. ConfirmOpen then picks a single-item or multi-item layout from the package's entry
 * count and binds each entry's cash price to a PackageItem whose buy action calls Util.BuyItem.
 * Unlike the timed package popups, it has no countdown. Closing goes through a yes/no box that is
 * handed Close as its action, and Close unloads the PACKAGE_DAILY sub-scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MsgBoxDailyPackage : MonoBehaviour
{
	public UILabel m_NoticeLabel;

	public TweenPosition m_TwSticker;

	public UILabel m_StickerValueLabel;

	public GameObject m_SingularObj;

	public UILabel m_SingularTitleLabel;

	public PackageItem m_SingularItem;

	public GameObject m_PluralObj;

	public UIGrid m_PluralItemGrid;

	public List<PackageItem> m_PluralItemList;

	public MsgBoxYNBehaviour m_MsgboxYN;

	public MsgBoxYNBehaviour m_MsgboxNotice;

	public MsgBox2BtnBehaviour m_MsgBox2Btn_hub;

	public GameObject m_LebiBalanceObj;

	public UILabel m_LebiBalanceValueLabel;

	public void Open(int packageID)
	{
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(delegate
		{
			this.ConfirmOpen(packageID);
		});
	}

	private void ConfirmOpen(int packageID)
	{
		if (packageID == 0)
		{
			return;
		}
		base.gameObject.SetActive(true);
		this.m_TwSticker.Play(true);
		this.m_TwSticker.Reset();
		package package = DBManager.Instance.GetPackage(packageID);
		// The sticker shows loop time over the daily package count; for example, 2 and 5 give
		// "2/5".
		this.m_StickerValueLabel.text = string.Format("{0}/{1}", package.package_loop_time, DBManager.Instance.DailyPackageCount);
		if (package.package_numbers.Count > 1)
		{
			this.m_SingularObj.SetActive(false);
			this.m_PluralObj.SetActive(true);
			this.m_NoticeLabel.text = DBManager.Instance.GetText("ui_crystal_daily_content1");
			PackageItem packageItem = null;
			// Every plural slot is visited: slot i shows entry i when it exists and is hidden
			// otherwise, so 3 entries on 5 slots fill slots 0 to 2 and hide 3 and 4. The grid is
			// centered only after these visibility changes.
			for (int i = 0; i < this.m_PluralItemList.Count; i++)
			{
				packageItem = this.m_PluralItemList[i];
				if (package.package_numbers.Count <= i)
				{
					packageItem.gameObject.SetActive(false);
				}
				else
				{
					packageItem.gameObject.SetActive(true);
					packageItem.SetData(CashPriceManager.Instance.GetCashPriceInfo(package.package_numbers[i]), new Action<BasicCash>(this.OnBuy), i, 0, 0, 0);
				}
			}
			UIGridExt.SetPosCenter(this.m_PluralItemGrid);
		}
		else if (package.package_numbers.Count == 1)
		{
			this.m_SingularObj.SetActive(true);
			this.m_PluralObj.SetActive(false);
			this.m_NoticeLabel.text = DBManager.Instance.GetText("ui_crystal_daily_content3");
			// The single-entry layout reads package_number1 for both its title text and its price.
			crystal purchaseCash = DBManager.Instance.GetPurchaseCash(package.package_number1);
			this.m_SingularTitleLabel.text = DBManager.Instance.GetText(purchaseCash.crystal_text_id_Symbol);
			this.m_SingularItem.SetData(CashPriceManager.Instance.GetCashPriceInfo(package.package_number1), new Action<BasicCash>(this.OnBuy), 0, 0, 0, 0);
		}
		// A package with no entries matches neither branch, so both layouts and the notice label
		// stay as they were; the balance is still refreshed.
		UIUtil.SetLebiBalance(this.m_LebiBalanceObj, this.m_LebiBalanceValueLabel);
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

	public void Close()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PACKAGE_DAILY, false);
	}

	private void OnClickCloseBtn()
	{
		this.m_MsgboxYN.Open(new Action(this.Close), "ui_crystal_popup_daily", "ui_crystal_popup_content1", "ui_wifi_yes", "ui_wifi_no", false);
	}

	private void OnBuy(BasicCash item)
	{
		Util.BuyItem(item.id, 0);
	}
}
