/*
 * Runs the popup for the one-year package: it waits for the in-app purchase manager, shows the
 * remaining time and makes the player pick a character before buying. Open defers to ConfirmOpen,
 * which goes on only for package 12, loads the package data and resets the selection. FixedUpdate
 * keeps the remaining-time bar current and closes the popup once the bar is full. A choice made
 * through the two select message boxes sets m_SelectionID and shows both the chosen character and
 * the bonus character for its element. OnBuy refuses to buy until that id is non-zero.
 */
using UnityEngine;
using System;

public class MsgBox1YearPackage : MonoBehaviour
{
    public const int ONEYEAR_PACK_ID = 12;
    /// <summary>
    /// Count shown next to the bonus character, written as "*2".
    /// </summary>
    public const int ADDITHION_CARD_CNT = 2;

    public MsgBoxSelectItem m_MsgBoxSelectItem;
    public MsgBoxYN_SelectItem m_MsgBoxYN_SelectItem;

    public UISlider m_RemainTimeProgressBar;
    public UILabel m_RemainTimeLabel;

    public PackageItem m_Item;

    public GameObject m_CharBoxSpinEffObj;
    public GameObject m_CharBoxQuestionBoxObj;
    public UISprite m_CharBoxImg;
    public UILabel m_CharBoxNameLabel;

    public GameObject m_ACQuestionBoxObj;
    public UISprite m_ACImg;
    public UILabel m_ACCntLabel;
    public UILabel m_ACNameLabel;

    public UIButton m_BuyBtn;

    public MsgBoxYNBehaviour m_MsgboxNotice;

    public MsgBox2BtnBehaviour m_MsgBox2Btn_hub;

    public GameObject m_LebiBalanceObj;

    public UILabel m_LebiBalanceValueLabel;

    private DateTime m_EndTime;
    private package m_PackInfo;
    /// <summary>
    /// Key of the chosen select item. A value of 0 means nothing is chosen yet and blocks OnBuy.
    /// </summary>
    private int m_SelectionID;

    /// <summary>
    /// Package length used as the total for the remaining-time bar, taken from the package's start
    /// and end day fields.
    /// </summary>
    public uint PackageTermSec
    {
        get;
        private set;
    }

    public void Open(int packageID, DateTime endTime)
    {
		// ConfirmOpen runs inside this callback, only after the purchase manager reports it is
		// initialised.
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(
            () =>
            {
                ConfirmOpen(packageID, endTime);
            });        
    }

    /// <summary>
    /// Maps an element to a fixed bonus character id. Any other element leaves 0 as the id for the
    /// lookup.
    /// </summary>
    private Character GetAdditionChar(eChElement element)
    {
        int chID = 0;
        
        switch (element)
        {
            case eChElement.fire:
                chID = 30971;
                break;
            case eChElement.electric:
                chID = 31971;
                break;
            case eChElement.wind:
                chID = 32971;
                break;
            case eChElement.light:
                chID = 33971;
                break;
            case eChElement.darkness:
                chID = 34971;
                break;
        }
        return DBManager.Instance.GetCharacter(chID);
    }

    private void ConfirmOpen(int packageID, DateTime endTime)
    {
        if (packageID == 0)
            return;

        // Any id other than ONEYEAR_PACK_ID, including 0, leaves the popup inactive and unchanged.
        if (packageID != ONEYEAR_PACK_ID)
            return;

        m_EndTime = endTime;
        m_PackInfo = DBManager.Instance.GetPackage(packageID);

        // Inclusive day count: start day 1 and end day 365 give 365.
        PackageTermSec = (uint)(m_PackInfo.package_end_day - m_PackInfo.package_start_day + 1);

        gameObject.SetActive(true);

        Singleton<CashPriceManager>.Instance.IsPackagePopupOpened = true;

        // If the offer has already run out, UpdateEndTime has already closed the popup, so setup
        // stops here.
        if (UpdateEndTime())
            return;
        
        // Each opening starts with no selection and shows question boxes until the player picks.
        m_SelectionID = 0;
        m_CharBoxSpinEffObj.SetActive(true);
        m_CharBoxQuestionBoxObj.SetActive(true);
        m_CharBoxImg.gameObject.SetActive(false);
        m_CharBoxNameLabel.text = DBManager.Instance.GetText("ui_crystal_first_purchase_content4");

        m_ACQuestionBoxObj.SetActive(true);
        m_ACImg.gameObject.SetActive(false);
        m_ACCntLabel.text = string.Format("*{0}", ADDITHION_CARD_CNT);
        m_ACNameLabel.text = DBManager.Instance.GetText("ui_crystal_first_purchase_content5");

        // OnBuy is invoked with the price entry looked up for package_number1.
        m_Item.SetData(Singleton<CashPriceManager>.Instance.GetCashPriceInfo(m_PackInfo.package_number1),
                       OnBuy);

        UIUtil.SetLebiBalance(m_LebiBalanceObj, m_LebiBalanceValueLabel);
    }

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void AppBackButtonClick()
    {
        OnClickCloseBtn();
    }

    private bool UpdateEndTime()
    {
        UIUtil.SetRemainTime(m_RemainTimeProgressBar, m_EndTime, PackageTermSec);
        m_RemainTimeLabel.text = UIUtil.ConvertToRemainTime(m_EndTime, "ui_crystal_litre_content_1", 
                                                            "ui_crystal_litre_content_2", "ui_crystal_litre_content_3");

        // A full bar means the remaining time is spent. The package id is cleared, the main menu's
        // package notice is refreshed and the popup is closed, and the method returns true.
        if (m_RemainTimeProgressBar.sliderValue >= 1f)
        {
            Singleton<CashPriceManager>.Instance.OneYearPackageID = 0;
            if (MenuMain.instance != null)
                MenuMain.instance.PackageNotice.StopAndReqInfo();

            OnClickCloseBtn();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs every fixed step, so expiry is detected while the popup is open.
    /// </summary>
    void FixedUpdate()
    {
        UpdateEndTime();
    }

    /// <summary>
    /// The popup is removed by unloading its subscene, not just by deactivating it.
    /// </summary>
    public void Close()
    {
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PACKAGE_1YEAR);
    }

    void OnClickSelectBtn()
    {
        m_MsgBoxSelectItem.Open(DBManager.Instance.GetText("vip_cate_2"),
                                DBManager.Instance.GetSelectItems(m_PackInfo.package_vip_id),
                                OnSelectItem);
    }

    void OnSelectItem(Vipstore storeInfo, Select selectItem)
    {
        m_MsgBoxYN_SelectItem.Open(selectItem, OnConfirmSelectItem);
    }

    void OnConfirmSelectItem(Select selectItem)
    {
        // Storing the key here is what unlocks OnBuy.
        m_SelectionID = selectItem.Key;

        m_CharBoxSpinEffObj.SetActive(false);
        m_CharBoxQuestionBoxObj.SetActive(false);
        m_CharBoxImg.gameObject.SetActive(true);
        Character ch = DBManager.Instance.GetCharacter(selectItem.Sl_goods_id);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CharBoxImg, ch);
        m_CharBoxNameLabel.text = DBManager.Instance.GetText(ch.Ch_Name_ID_Symbol);

        m_ACQuestionBoxObj.SetActive(false);
        m_ACImg.gameObject.SetActive(true);
        // The bonus character follows the element of the chosen character.
        Character ac = GetAdditionChar(ch.Ch_Element);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_ACImg, ac);
        m_ACNameLabel.text = DBManager.Instance.GetText(ac.Ch_Name_ID_Symbol);
    }

    void OnClickCloseBtn()
    {
        Close();
        // Closing also opens MsgBoxFP.
        MsgBoxManager.Instance.MsgBoxFP.Open();
    }

    void OnBuy(BasicCash item)
    {
        if (m_SelectionID == 0)
        {
            m_MsgboxNotice.Open(null, "ui_crystal_first_purchase_choice_5star_title", "ui_crystal_first_purchase_choice_5star", null, null, false);
            return;
        }

        // Sends the price item id together with the selected key.
        Util.BuyItem(item.id, m_SelectionID);
    }
}

public static class MsgBox1YearPackageExt
{
    /// <summary>
    /// Opens the popup directly if an instance is loaded. Otherwise it stores the same call in
    /// SubScene_1YearPackage.OpenFunc and loads the subscene under the main scene root, so the call
    /// can run against the new instance. MenuMain.instance must exist on that path.
    /// </summary>
    public static void OpenSafe(this MsgBox1YearPackage msgBox, int packageID, DateTime endTime)
    {
        if (msgBox != null)
        {
            msgBox.Open(packageID, endTime);
            return;
        }

        SubScene_1YearPackage.OpenFunc = 
            (MsgBox1YearPackage m) =>
            {
                m.Open(packageID, endTime);
            };

        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PACKAGE_1YEAR, MenuMain.instance.MainSceneRootTrans);
    }
}
