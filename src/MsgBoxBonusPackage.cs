/*
 * Shows a timed bonus-package popup. Open waits for the in-app purchase manager's CheckInitialized
 * callback. ConfirmOpen then records the end time, fills the countdown and remaining-count labels,
 * and binds each package entry to a PackageItem slot whose buy action calls Util.BuyItem.
 * FixedUpdate re-runs the countdown on every physics step, and callers can push a new count
 * through UpdateRemainCnt. The popup closes when the term runs out or the count reaches zero.
 * Closing unloads the PACKAGE_BONUS sub-scene and opens MsgBoxFP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MsgBoxBonusPackage : MonoBehaviour
{
	/// <summary>
	/// Term in seconds; UpdateEndTime passes the same literal value to UIUtil.SetRemainTime as the
	/// full length of the progress bar.
	/// </summary>
	public const uint BonusPackageTermSec = 2592000u;

	public UISlider m_RemainTimeProgressBar;

	public UILabel m_RemainTimeLabel;

	public TweenPosition m_TwSticker;

	public UILabel m_RemainCntLabel;

	public List<PackageItem> m_PackageItemList;

	public GameObject m_FirstPurchaseObj;

	public GameObject m_LebiBalanceObj;

	public UILabel m_LebiBalanceValueLabel;

	public MsgBoxYNBehaviour m_MsgboxNotice;

	public MsgBox2BtnBehaviour m_MsgBox2Btn_hub;

	/// <summary>
	/// Set by ConfirmOpen before its first UpdateEndTime call, which reads it.
	/// </summary>
	private DateTime m_EndTime;

	public void Open(int packageID, DateTime endTime, int remainCnt)
	{
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(delegate
		{
			this.ConfirmOpen(packageID, endTime, remainCnt);
		});
	}

	private void ConfirmOpen(int packageID, DateTime endTime, int remainCnt)
	{
		// An ID of 0 returns before the popup is activated or any state is touched.
		if (packageID == 0)
		{
			return;
		}
		this.m_EndTime = endTime;
		base.gameObject.SetActive(true);
		CashPriceManager.Instance.IsPackagePopupOpened = true;
		// An already expired or sold-out package closes here and skips the item setup below.
		if (this.UpdateEndTime())
		{
			return;
		}
		if (this.UpdateRemainCnt(remainCnt))
		{
			return;
		}
		this.m_RemainCntLabel.text = remainCnt.ToString();
		this.m_TwSticker.Play(true);
		this.m_TwSticker.Reset();
		package package = DBManager.Instance.GetPackage(packageID);
		// Entries beyond the slot count are skipped, and surplus slots keep whatever they showed;
		// for example, 4 entries on 3 slots bind only the first 3.
		for (int i = 0; i < package.package_numbers.Count; i++)
		{
			if (i < this.m_PackageItemList.Count)
			{
				this.m_PackageItemList[i].SetData(CashPriceManager.Instance.GetCashPriceInfo(package.package_numbers[i]), new Action<BasicCash>(this.OnBuy), i, 0, 0, 0);
			}
		}
		this.RefreshFirstPurchase();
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

	public void RefreshFirstPurchase()
	{
		this.m_FirstPurchaseObj.SetActive(CashPriceManager.Instance.IsBonusPackageFirstPurchase);
	}

	public bool UpdateRemainCnt(int remainCnt)
	{
		this.m_RemainCntLabel.text = remainCnt.ToString();
		// Zero or a negative count asks the menu's package notice to stop and re-request info,
		// then closes; returning true tells callers the popup is gone.
		if (remainCnt <= 0)
		{
			if (MenuMain.instance != null)
			{
				MenuMain.instance.PackageNotice.StopAndReqInfo();
			}
			this.OnClickCloseBtn();
			return true;
		}
		UIUtil.SetLebiBalance(this.m_LebiBalanceObj, this.m_LebiBalanceValueLabel);
		return false;
	}

	private bool UpdateEndTime()
	{
		UIUtil.SetRemainTime(this.m_RemainTimeProgressBar, this.m_EndTime, 2592000u, false);
		this.m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime(this.m_EndTime, "ui_crystal_bonusp_content_1", "ui_crystal_bonusp_content_2", "ui_crystal_bonusp_content_3");
		// A slider value of 1 or more is treated as the end of the term, so the bonus package ID
		// is cleared before the popup closes.
		if (this.m_RemainTimeProgressBar.sliderValue >= 1f)
		{
			CashPriceManager.Instance.BonusPackageID = 0;
			if (MenuMain.instance != null)
			{
				MenuMain.instance.PackageNotice.StopAndReqInfo();
			}
			this.OnClickCloseBtn();
			return true;
		}
		return false;
	}

	private void FixedUpdate()
	{
		this.UpdateEndTime();
	}

	private void Close()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PACKAGE_BONUS, false);
	}

	private void OnClickCloseBtn()
	{
		this.Close();
		MsgBoxManager.Instance.MsgBoxFP.Open();
	}

	private void OnBuy(BasicCash item)
	{
		Util.BuyItem(item.id, 0);
	}
}
