/*
 * Shows a timed monthly package popup for one of two package IDs, 10 (superb) or 11 (legend).
 * After the purchase manager's CheckInitialized callback, ConfirmOpen records the end time, picks
 * the title sprite and decoration by ID, and binds the package's single entry to one PackageItem.
 * FixedUpdate keeps the countdown running. When the term expires, the monthly package ID is
 * cleared and the popup closes by unloading PACKAGE_MONTHLY and opening MsgBoxFP.
 */
using System;
using UnityEngine;

public class MsgBoxMonthlyPackage : MonoBehaviour
{
	public const uint MonthlyPackageTermSec = 432000u;

	public const int SUPERB_PACK_ID = 10;

	public const int LEGEND_PACK_ID = 11;

	public UISprite m_TopSpr;

	public UISprite m_LegendBoxIcon;

	public UISprite m_RotateEff;

	public UISlider m_RemainTimeProgressBar;

	public UILabel m_RemainTimeLabel;

	public TweenPosition m_TwSticker;

	public PackageItem m_Item;

	public MsgBoxYNBehaviour m_MsgboxNotice;

	public MsgBox2BtnBehaviour m_MsgBox2Btn_hub;

	public GameObject m_LebiBalanceObj;

	public UILabel m_LebiBalanceValueLabel;

	private DateTime m_EndTime;

	public void Open(int packageID, DateTime endTime)
	{
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(delegate
		{
			this.ConfirmOpen(packageID, endTime);
		});
	}

	private void ConfirmOpen(int packageID, DateTime endTime)
	{
		if (packageID == 0)
		{
			return;
		}
		// Any other ID is ignored, so only the two pack constants ever activate the popup.
		if (packageID != 10 && packageID != 11)
		{
			return;
		}
		this.m_EndTime = endTime;
		base.gameObject.SetActive(true);
		CashPriceManager.Instance.IsPackagePopupOpened = true;
		// An already expired term closes the popup before the item is set up.
		if (this.UpdateEndTime())
		{
			return;
		}
		this.m_TwSticker.Play(true);
		this.m_TwSticker.Reset();
		int mainCntType = 0;
		int bgCntType = 0;
		// Legend gets the package04 title, the box icon and main count type 1; superb gets
		// package03, the rotation effect and background count type 1. The two types reach SetData
		// as its fourth and fifth arguments.
		if (packageID == 11)
		{
			this.m_TopSpr.spriteName = "package04_title";
			this.m_LegendBoxIcon.gameObject.SetActive(true);
			this.m_RotateEff.gameObject.SetActive(false);
			mainCntType = 1;
		}
		else
		{
			this.m_TopSpr.spriteName = "package03_title";
			this.m_LegendBoxIcon.gameObject.SetActive(false);
			this.m_RotateEff.gameObject.SetActive(true);
			bgCntType = 1;
		}
		package package = DBManager.Instance.GetPackage(packageID);
		this.m_Item.SetData(CashPriceManager.Instance.GetCashPriceInfo(package.package_number1), new Action<BasicCash>(this.OnBuy), 0, mainCntType, bgCntType, 0);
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

	private bool UpdateEndTime()
	{
		UIUtil.SetRemainTime(this.m_RemainTimeProgressBar, this.m_EndTime, 432000u, false);
		this.m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime(this.m_EndTime, "ui_crystal_litre_content_1", "ui_crystal_litre_content_2", "ui_crystal_litre_content_3");
		if (this.m_RemainTimeProgressBar.sliderValue >= 1f)
		{
			CashPriceManager.Instance.MonthlyPackageID = 0;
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

	public void Close()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PACKAGE_MONTHLY, false);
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
