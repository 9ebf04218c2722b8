/*
 * Shows a purchase popup for one package. OpenSafe calls Open on an existing instance, or loads
 * the package subscene and has it call Open once loaded. Open waits for the in-app purchase
 * manager to initialize. ConfirmOpen then sets the price with a language-dependent pivot and
 * position and loads a background by the package's offset from a base id. It also shows the
 * balance and marks the package popup as opened in CashPriceManager. Closing unloads the subscene.
 * Purchase looks up the product id and first asks guest accounts whether to continue or bind.
 */
using UnityEngine;

public class MsgBoxPurchasePackage : MonoBehaviour
{
    public UITexture m_TexBg;
    public UILabel m_PackagePrice;
    public GameObject m_LebiBalanceObj;
    public UILabel m_LebiBalanceValueLabel;
    /// <summary>
    /// Indexed by the language enum cast to int, giving one price position per language.
    /// </summary>
    public Transform[] m_PricePos = new Transform[7];


    bool m_IsInit = false;
    int m_BaseID;
    int m_PackageID;

    /// <summary>
    /// The base id is taken once, from the last normal cash item, and later subtracted from package
    /// ids to pick the background.
    /// </summary>
    void Init()
    {
        if (m_IsInit == false)
        {
            // note : 결제 아이템 중 가장 마지막 플랜이 패키지임
            System.Collections.Generic.List<crystal> list = SingletonBehaviour<DBManager>.Instance.GetPurchaseCashNormalItems();
            m_BaseID = list[list.Count - 1].crystal_id;
            m_IsInit = true;
        }
    }

    public void Open(int packageID)
    {
        SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(() => { ConfirmOpen(packageID); });
    }

    void ConfirmOpen(int packageID)
    {
        Init();

        // Init has already run, but a package id of 0 leaves the popup closed and nothing else
        // changed.
        if (packageID == 0) return;
        m_PackageID = packageID;

        m_PackagePrice.gameObject.SetActive(false);
        m_PackagePrice.gameObject.SetActive(true);

        m_PackagePrice.text = UIUtil.GetPriceText(m_PackageID);
        switch (Singleton<OptionManager>.Instance.Language)
        {
            case eLanguage.ko:
                m_PackagePrice.pivot = UIWidget.Pivot.Right;
                break;
            case eLanguage.en:
            case eLanguage.fr:
            case eLanguage.de:
                m_PackagePrice.pivot = UIWidget.Pivot.Left;
                break;
            case eLanguage.ja:
            case eLanguage.zh_CN:
            case eLanguage.zh_TW:
                m_PackagePrice.pivot = UIWidget.Pivot.Right;
                break;
        }
        m_PackagePrice.transform.localPosition = m_PricePos[(int)Singleton<OptionManager>.Instance.Language].localPosition;

        m_TexBg.enabled = false;
        // The texture is picked by the package's offset from the base id. For example, base 100
        // and package 103 give offset 3, formatted as "03" after the prefix.
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_TexBg.gameObject, GetPackageTextureName(packageID - m_BaseID), typeof(UITexture), eASSETSHADER.NONE);

        UIUtil.SetLebiBalance(m_LebiBalanceObj, m_LebiBalanceValueLabel);
        gameObject.SetActive(true);

        Singleton<CashPriceManager>.Instance.IsPackagePopupOpened = true;
    }

    private const string EVENT_POPUP = "EVENT_premium_popup";
    private string GetPackageTextureName(int ID)
    {
        string cs_name = string.Format("{0}{1:d2}", EVENT_POPUP, ID);
        return UIUtil.ConvertToLocalizeSpriteName(cs_name, true);
    }

    void OnClickCloseBtn()
    {
        // After closing, another message box is opened through MsgBoxFP.
        Close();

        MsgBoxManager.Instance.MsgBoxFP.Open();
    }

    void OnClickPurchaseBtn()
    {
        string pid = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(m_PackageID).product_id;
        Debug.Log("package PID - " + pid);
        // Guests get a two-button box: the first action continues the purchase, and the second
        // starts account binding. Close runs right after, whichever path is taken.
        if (PlayerAssetManager.Instance.AssetInfo.IsGuest)
        {
            MsgBoxManager.Instance.MsgBox2Btn_hub.Open(
                SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_contents_title"),
                SingletonBehaviour<DBManager>.Instance.GetText("login_guest_purchase"),
                SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_continue"), SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hub_title"),
                () =>
                {
                    SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
                },
                () =>
                {
                    SingletonBehaviour<NetworkManager>.Instance.HubGuestBind();
                });
        }
        else
        {
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
        }
        Close();
    }

    void Close()
    {
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PURCHASE_PACKAGE);
    }

}

public static class MsgBoxPurchasePackageExt
{
    public static void OpenSafe(this MsgBoxPurchasePackage msgBox, int packageID)
    {
        // If no instance exists, the open call is stored on SubScene_PurchasePackage, and the
        // subscene is loaded under the main menu root to run it.
        if (msgBox != null)
        {
            msgBox.Open(packageID);
        }
        else
        {
            SubScene_PurchasePackage.OpenFunc = (MsgBoxPurchasePackage m) => { m.Open(packageID); };

            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PURCHASE_PACKAGE, MenuMain.instance.MainSceneRootTrans);
        }
    }
}
