/*
 * Warns that the card inventory is over its limit and offers three ways out: expand the inventory,
 * or go to card management to enchant or sell. Open runs the lazy Init, then returns false
 * (closing any visible instance) when the inventory is not over the limit. Otherwise it shows the
 * base multi-button dialog, brings m_TopObj in front of it, and decides whether the close button
 * may show. OnClose puts m_TopObj back at the position Init recorded.
 */
using UnityEngine;

public class MsgBoxLodgeLimitOver : MsgBoxMultiBtnBahviour
{
    /// <summary>
    /// These are the colours of the current-count label when the inventory is over the limit and
    /// when it is not.
    /// </summary>
    private static Color LimitOverColor = new Color(0.99607843f, 0.47843137f, 0.16470589f);
    private static Color LimitNotOverColor = new Color(0.77254903f, 0.99607843f, 0.0f);

    public UILabel m_CurLimitLabel;
    public GameObject m_TopObj;
    public GameObject m_CloseBtnObj;

    public MsgBoxYNBehaviour MsgBoxNotice;
    public MsgBoxYNBehaviour MsgBoxYN;
    public MsgBoxYN_ShopBehaviour MsgBoxYN_Shop;

    private Vector3 m_TopObjOriginPos;

    private UIRoot m_Root;

    /// <summary>
    /// Set by the first instance to run Init and never replaced by later ones.
    /// </summary>
    public static MsgBoxLodgeLimitOver Instance { get; private set; }

    private bool m_IsInit = false;

    void OnDestory()
    {
        Instance = null;
    }

    void OnEnable()
    {
        // The check avoids registering twice when the object is re-enabled. Waiting is cleared
        // only on the first registration.
        if (!AppBackButtonManager.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.AddObject(this);
            AppBackButtonManager.Instance.Waiting = false;
        }
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void Init()
    {
        if (m_IsInit == false)
        {
            if (Instance == null)
            {
                Instance = this;
            }

            if (m_TopObj != null)
            {
                // The original world position is captured once, and Open later changes only its z.
                m_TopObjOriginPos = m_TopObj.transform.position;
                m_Root = NGUITools.FindInParents<UIRoot>(this.gameObject);
            }

            m_IsInit = true;
        }
    }

    public bool Open()
    {
        Init();

        if (Inventory.Instance.IsCardCntOver == false)
        {
            // A visible box is closed with its close callback, which also restores m_TopObj.
            if (gameObject.activeSelf)
                Close();
            return false;
        }

        MenuMain.instance.SetPopupMenuUnShow(true);

        if (m_TopObj != null)
        {
            // Keeps the original x and y and places z below the dialog's z by twice the root's z
            // scale.
            m_TopObj.transform.position = new Vector3(m_TopObjOriginPos.x, m_TopObjOriginPos.y, this.gameObject.transform.position.z - this.m_Root.transform.localScale.z * 2);
        }
        // The expansion button passes false, so the dialog stays open behind the notice or shop
        // box it opens. Enchant and sell close it and run OnClose.
        Open(DBManager.Instance.GetText("ui_error_limitover_title"),
            DBManager.Instance.GetText("ui_error_limitover_warning"),
            OnClose,
            new BtnInfo(DBManager.Instance.GetText("ui_error_limitover_expansion"), OnClickExpansionBtn, false),
            new BtnInfo(DBManager.Instance.GetText("ui_error_limitover_upgrade"), OnClickEnchantBtn),
            new BtnInfo(DBManager.Instance.GetText("ui_error_limitover_sell"), OnClickSellBtn));

        // After the early return above, the inventory is normally over its limit here. The text
        // reads as the "now" caption followed by current/maximum.
        m_CurLimitLabel.color = (Inventory.Instance.IsCardCntOver) ? LimitOverColor : LimitNotOverColor;
        m_CurLimitLabel.text = string.Format(@"[FEF2A2]{0}[-] {1}[C5FE00]/{2}[-]",
            DBManager.Instance.GetText("ui_error_limitover_now"),
            Inventory.Instance.CurCardCnt, Inventory.Instance.MaxCardCnt);

        // 카드 장착화면 또는 전보 이적 카드 리스트가 기본 화면일 경우만 처리
        bool isSendClosePopupMsg =
            (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN
            && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
            || (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN
            && MenuMain.instance.TransferMarketPanel != null
            && MenuMain.instance.TransferMarketPanel.gameObject.activeSelf)
            || (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.MAIN);

        m_CloseBtnObj.SetActive(isSendClosePopupMsg);

        return true;
    }

    private void OnClose()
    {
        if (m_TopObj != null)
        {
            m_TopObj.transform.position = m_TopObjOriginPos;
        }
    }

    private void OnClickEnchantBtn()
    {
        MsgOverScenesManager.Instance.PutMsg("SelectEnchant", null);
        MoveToCardManage();
    }

    private void OnClickSellBtn()
    {
        MsgOverScenesManager.Instance.PutMsg("SelectSell", null);
        MoveToCardManage();
    }

    private void OnClickExpansionBtn()
    {
        if (Inventory.Instance.IsExpansionEnd)
        {
            MsgBoxNotice.Open(null, "ui_error_limitover_expansion", "ui_error_limitover_max");
        }
        else
        {
            MsgBoxYN_Shop.OpenBuyOther(eShopCategory.INVENTORY);
        }
    }

    private void MoveToCardManage()
    {
        // If the gacha subscene is showing, it is unloaded and hidden, and the current page's BGM
        // is restored before card management loads.
        SubScene_Gacha subScene = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.GACHA) as SubScene_Gacha;
        if (subScene != null && subScene.gameObject.activeSelf)
        {
            subScene.m_GachaScenePanel.OnUnload();
            subScene.gameObject.SetActive(false);
            CSoundManager.Instance.PlayBGM((int)MenuMain.instance.CurPage);
        }

        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE,
            MenuMain.instance.AnchorTrans, null, MenuMain.instance.MainSceneRootTrans.gameObject);
    }

    void CloseBtnClick()
    {
        this.Close();
    }

    /// <summary>
    /// The back button does not close this dialog. It only clears the manager's Waiting flag.
    /// </summary>
    public void AppBackButtonClick()
    {
        AppBackButtonManager.Instance.Waiting = false;
    }
}
