/*
 * Drives in-app purchases on top of DRATADEXInAppPlugin. Start creates the plugin and asks for a
 * billing target. TARGETING_SUCCESS stores the target and calls Initialize, and GET_ITEM_LIST
 * fills ItemInfoDic and sets IsInitialized, which runs any action queued by CheckInitialized. A
 * purchase goes BuyItem, then the server transaction reply in OnRecvTransaction, then the plugin
 * buy, then BUY_SUCCESS, which finishes the store purchase and sends the receipt to the game
 * server through SendBuyItemMsg; a failure or cancel releases the server transaction with
 * CancelTransaction. The selected product, receipt and signature live in PlayerPrefs, so
 * SendSelectedBuyItemMsg can send them again later.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DRATADEXInAppPurchaseManager : SingletonBehaviour<DRATADEXInAppPurchaseManager>
{
    private bool m_IsInitialized;

    #region Declare
    /// <summary>
    /// One object serves all three callback interfaces. Its methods reach the manager through the
    /// singleton Instance rather than through a stored reference.
    /// </summary>
    private class InAppCallback : IInAppCallback, ILicenseCallback, ISelectTargetCallback
    {
        //결제 아이템 리스트
        public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("GET_ITEM_LIST");
            // The plugin passes its additionalInfo here; it becomes the OrderKey that
            // OnRecvTransaction later hands back to iapBuyItem.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.OrderKey = orderKey;

            ItemList[] itemList = (ItemList[])stateValue;

            // The dictionary is rebuilt on each list. Entries are keyed by the Key of the
            // DBManager record found for each productID, so a repeated key keeps the last item.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.ItemInfoDic.Clear();

            for (int i = 0; i < itemList.Length; ++i)
            {
                Debug.Log("==========itemList[" + i + "]==========");
                Debug.Log("pid      : " + itemList[i].productID);
                Debug.Log("price    : " + itemList[i].formattedString);
                Debug.Log("itemname : " + itemList[i].localizedTitle);
                Debug.Log("itemdiv  : " + itemList[i].localizedDescription);
                Debug.Log("currencyCode : " + itemList[i].currencyCode);
                Debug.Log("amountMicros  : " + itemList[i].amountMicros);
                crystal purchaseCash = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(itemList[i].productID);
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.ItemInfoDic[purchaseCash.Key] = itemList[i];
            }

            // Setting this to true clears the init wait UI, cancels the timeout and runs the
            // queued action.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.IsInitialized = true;
        }

        //구매 성공
        public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            // The purchase wait UI is turned off before the payload is read.
            SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.PURCHASE); 

            Debug.Log("BUY_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            // Index 0 holds the market code and index 1 its name. The switch only logs
            // market-specific fields, except that code 8 also selects the Lebi path below.
            string[] jsonArray = (string[])stateValue;

            // MARKET_CODE 체크
            bool IsBillingTargetLebi = false;
            Debug.Log("stateValue MARKET_NAME : " + jsonArray[1]);

            switch (int.Parse(jsonArray[0]))
            {
                case 2:
                    Debug.Log("stateValue TSTORE_TRANSACTION : " + jsonArray[4]);
                    break;
                case 3:
                    Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + jsonArray[6]);
                    Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + jsonArray[7]);
                    break;
                case 4:
                    Debug.Log("stateValue OZSTORE_DATELOCAL : " + jsonArray[8]);
                    break;
                case 5:
                    Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + jsonArray[9]);
                    break;
                case 6:
                    Debug.Log("stateValue QIIP_DATELOCAL : " + jsonArray[10]);
                    break;
                case 7:
                    Debug.Log("stateValue HAMI_DATELOCAL : " + jsonArray[11]);
                    break;
                case 8:
                    Debug.Log("stateValue LEBI_BILLINGNUM : " + jsonArray[12]);
                    IsBillingTargetLebi = true;
                    break;
                case 9:
                    Debug.Log("stateValue PLASMA_PAYMENTID : " + jsonArray[13]);
                    Debug.Log("stateValue PLASMA_PURCHASEID : " + jsonArray[14]);
                    Debug.Log("stateValue PLASMA_ITEMID : " + jsonArray[15]);
                    Debug.Log("stateValue PLASMA_VERIFYURL : " + jsonArray[16]);
                    Debug.Log("stateValue PLASMA_PARAM1 : " + jsonArray[17]);
                    Debug.Log("stateValue PLASMA_PARAM2 : " + jsonArray[18]);
                    Debug.Log("stateValue PLASMA_PARAM3 : " + jsonArray[19]);
                    break;
                case 10:
                    Debug.Log("stateValue AMAZON_PRODUCTID : " + jsonArray[21]);
                    Debug.Log("stateValue AMAZON_USERID : " + jsonArray[22]);
                    Debug.Log("stateValue AMAZON_RECEIPTID : " + jsonArray[23]);
                    Debug.Log("stateValue AMAZON_REQUESTID : " + jsonArray[24]);
                    Debug.Log("stateValue AMAZON_MARKETPLACE : " + jsonArray[40]);
                    break;
                case 11:
                    Debug.Log("stateValue KDDI_TRANSACTION : " + jsonArray[25]);
                    Debug.Log("stateValue KDDI_SIGNATURE : " + jsonArray[26]);
                    break;
                case 12:
                    Debug.Log("stateValue MM_ORDERID : " + jsonArray[27]);
                    Debug.Log("stateValue MM_PURCHASEDATE : " + jsonArray[28]);
                    break;
                default:
                    break;
            }

            // The pid, receipt and signature are written to PlayerPrefs before the server message,
            // so SendSelectedBuyItemMsg can repeat the send from stored data.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectedPID = pid;
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.InAppPlugin.iapBuyFinish();

            if (IsBillingTargetLebi)
            {
                // For code 8 the receipt is field 12 and there is no signature; all other codes
                // use fields 35 and 36.
                string strReceipt = jsonArray[12];
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectedReceipt = strReceipt;
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectedSignature = null;
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SendBuyItemMsg(pid, strReceipt, null);
            }
            else
            {
                string strReceipt = jsonArray[35];
                string strSignature = jsonArray[36];
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectedReceipt = strReceipt;
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectedSignature = strSignature;
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SendBuyItemMsg(pid, strReceipt, strSignature);
            }

            crystal purchaseCash = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(pid);
            // crystal_price_iOS is parsed as an integer count of hundredths, so 499 becomes 4.99
            // and is sent as a USD sale event.
            float sendPrice = int.Parse(purchaseCash.crystal_price_iOS) * 0.01f;
            AdXTracking.SendAdXEvent(Util.ADX_CLIENT_ID, "sale", sendPrice.ToString(), "USD");

            // 결제 정보
            Singleton<PartytrackManager>.Instance.SendPayment(purchaseCash.crystal_id);
        }

        //구매 실패
        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            // Whether the purchase wait UI was showing is read before it is turned off. The
            // failure box opens only if it was showing and MenuMain exists.
            bool IsTurnOnWaitUI = SingletonBehaviour<NetworkManager>.Instance.IsTurnOnWaitUI(eWaitID.PURCHASE);

            SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.PURCHASE);

            Debug.Log("BUY_FAILED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            ErrorStateValue jsonStr = (ErrorStateValue)stateValue;

            Debug.Log("stateValue errorCode : " + jsonStr.errorCode); //errorCode
            Debug.Log("stateValue errorValue : " + jsonStr.errorValue);//errorValue
            Debug.Log("stateValue errorMsg : " + jsonStr.errorMsg); //errorMsg

            // Releases the server transaction reserved through BuyItem, if one is held.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CancelTransaction();

            // MenuMain에서 결제 실패시
            if (MenuMain.instance != null && IsTurnOnWaitUI)
            {
                MsgBoxManager.Instance.MsgBoxNotice.OpenPurchaseFail("login_guest_purchase_fail_tiltle", "login_guest_purchase_fail");
            }
        }

        //구매 취소
        public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.PURCHASE); 
            Debug.Log("BUY_CANCELED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            Debug.Log("stateValue : " + stateValue);

            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CancelTransaction();
        }

        //복원 구매 성공
        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("RESTORE_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            // Restore results are only logged; nothing is granted or sent to the server here.
            string[] jsonArray = (string[])stateValue;

            Debug.Log("stateValue MARKET_NAME : " + jsonArray[1]);

            switch (int.Parse(jsonArray[0]))
            {
                case 2:
                    Debug.Log("stateValue TSTORE_TRANSACTION : " + jsonArray[4]);
                    break;
                case 3:
                    Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + jsonArray[6]);
                    Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + jsonArray[7]);
                    break;
                case 4:
                    Debug.Log("stateValue OZSTORE_DATELOCAL : " + jsonArray[8]);
                    break;
                case 5:
                    Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + jsonArray[9]);
                    break;
                case 6:
                    Debug.Log("stateValue QIIP_DATELOCAL : " + jsonArray[10]);
                    break;
                case 7:
                    Debug.Log("stateValue HAMI_DATELOCAL : " + jsonArray[11]);
                    break;
                case 8:
                    Debug.Log("stateValue LEBI_BILLINGNUM : " + jsonArray[12]);
                    break;
                case 9:
                    Debug.Log("stateValue PLASMA_PAYMENTID : " + jsonArray[13]);
                    Debug.Log("stateValue PLASMA_PURCHASEID : " + jsonArray[14]);
                    Debug.Log("stateValue PLASMA_ITEMID : " + jsonArray[15]);
                    Debug.Log("stateValue PLASMA_VERIFYURL : " + jsonArray[16]);
                    Debug.Log("stateValue PLASMA_PARAM1 : " + jsonArray[17]);
                    Debug.Log("stateValue PLASMA_PARAM2 : " + jsonArray[18]);
                    Debug.Log("stateValue PLASMA_PARAM3 : " + jsonArray[19]);
                    break;
                case 10:
                    Debug.Log("stateValue AMAZON_PRODUCTID : " + jsonArray[21]);
                    Debug.Log("stateValue AMAZON_USERID : " + jsonArray[22]);
                    Debug.Log("stateValue AMAZON_RECEIPTID : " + jsonArray[23]);
                    Debug.Log("stateValue AMAZON_REQUESTID : " + jsonArray[24]);
                    Debug.Log("stateValue AMAZON_MARKETPLACE : " + jsonArray[40]);
                    break;
                case 11:
                    Debug.Log("stateValue KDDI_TRANSACTION : " + jsonArray[25]);
                    Debug.Log("stateValue KDDI_SIGNATURE : " + jsonArray[26]);
                    break;
                case 12:
                    Debug.Log("stateValue MM_ORDERID : " + jsonArray[27]);
                    Debug.Log("stateValue MM_PURCHASEDATE : " + jsonArray[28]);
                    break;
                default:
                    break;
            }
        }

        //구매 정보 업데이트
        public void PURCHASE_UPDATED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("PURCHASE_UPDATED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            Debug.Log("stateValue : " + stateValue);
        }

        //구매 또는 구매 확인 라이선스 체크
        public void AUTHORIZE_LICENSE_SUCCESS(System.Object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);
        }

        //검증 실패
        public void AUTHORIZE_LICENSE_FAILED(System.Object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
        }

        //선택된 마켓 정보 반환
        public void TARGETING_SUCCESS(int target)
        {
            Debug.Log("TARGETING_SUCCESS " + target);

            // A target of 1 is stored as 15; every other value is stored as given and later passed
            // to iapInitialize.
            if (target == 1)
                target = 15;

            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BillingTarget = target;

            SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.SELECT_BILLINGTARGET);    

            // Initialize starts the 10-second timeout and the item-list request.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.Initialize();
        }

        //선택할 수 있는 마켓 없음
        public void TARGETING_FAILED(int error)
        {
            Debug.Log("TARGETING_FAILED " + error);

            // 스토어 선택 취소
            if (error == 0 || error == -99)
            {
                SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SelectTarget();
            }
        }
    }
    #endregion

    #region Member

    /// <summary>
    /// Reads the PID list from DBManager at construction; that list is what Initialize sends to the
    /// plugin and what GetItemIndex searches.
    /// </summary>
    private DRATADEXInAppPurchaseManager()
    {
        ItemPIDList = SingletonBehaviour<DBManager>.Instance.GetPurchaseCashPIDList();
        ItemInfoDic = new System.Collections.Generic.Dictionary<int, ItemList>();
        CurTransaction = null;
        IsAutoVerify = false;
    }

    /// <summary>
    /// Added as a component in Start, so any member that calls the plugin relies on Start having
    /// run.
    /// </summary>
    public DRATADEXInAppPlugin InAppPlugin { get; private set; }
    InAppCallback InAppCb { get; set; }

    /// <summary>
    /// 체리 판매하는 계정의 PID [] 리스트 을 반환
    /// </summary>
    public string[] ItemPIDList { get; private set; }

    /// <summary>
    /// 판매하는 계정의 PID[] 가격과, 상품 정보
    /// </summary>
    public Dictionary<int, ItemList> ItemInfoDic { get; set; }
    public string OrderKey { get; set; }

    public bool IsAutoVerify { get; private set; }

    /// <summary>
    /// Stored in PlayerPrefs under a key from OptionManager, so it outlives a restart. Null is
    /// stored as empty, and an unset key reads as empty, so empty means no selection.
    /// </summary>
    public string SelectedPID
    {
        get
        {
            return PlayerPrefs.GetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedPID"), string.Empty);
        }
        private set
        {
            if (value == null)
                value = string.Empty;

            PlayerPrefs.SetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedPID"), value);
        }
    }
    /// <summary>
    /// Same storage rules as SelectedPID; BUY_SUCCESS writes it and ClearSelectedItemInfo empties
    /// it.
    /// </summary>
    public string SelectedReceipt
    {
        get
        {
            return PlayerPrefs.GetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedReceipt"), string.Empty);
            
        }
        set
        {
            if (value == null)
                value = string.Empty;

            PlayerPrefs.SetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedReceipt"), value);
        }
    }
    public string SelectedSignature
    {
        get
        {
            return PlayerPrefs.GetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedSignature"), string.Empty);
        }
        set
        {
            if (value == null)
                value = string.Empty;

            PlayerPrefs.SetString(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("SelectedSignature"), value);
        }
    }
    /// <summary>
    /// Server transaction id for the purchase in progress; while it is null, CancelTransaction
    /// sends nothing.
    /// </summary>
    public byte[] CurTransaction { get; set; }

    public int BillingTarget { get; private set; }
    /// <summary>
    /// Billing target 8 selects the receipt-only path in BUY_SUCCESS, SendBuyItemMsg and
    /// HasSelectedItemInfo, and it enables GetLebiBalance.
    /// </summary>
    public bool IsBillingTargetLebi { get { return BillingTarget == 8; } }

    public bool IsInitialized
    {
        get
        {
            return m_IsInitialized;
        }
        set
        {
            m_IsInitialized = value;

            if (value == true)
            {
                SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.INIT_INAPPPURCHASE);

                CancelInvoke("OnInitializeTimeOver");

                if (OnInitializedFunc != null)
                {
                    // The action is copied and cleared before it runs, so it runs once and setting
                    // true again does not repeat it.
                    var saveFunc = OnInitializedFunc;

                    OnInitializedFunc = null;

                    saveFunc();
                }
            }
        }
    }

    System.Action OnInitializedFunc { get; set; }

    #endregion

    #region Common
    /// <summary>
    /// When ready, runs the action at once and returns true. Otherwise it shows the init wait UI,
    /// stores the action and returns false. Only one action is held, so a second call before
    /// initialization replaces the first.
    /// </summary>
    public bool CheckInitialized(System.Action onInitializedFunc)
    {
        if (IsInitialized == true)
        {
            onInitializedFunc();
            return true;
        }

        SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(true, eWaitID.INIT_INAPPPURCHASE); 

        OnInitializedFunc = onInitializedFunc;
        return false;
    }

    void OnInitializeTimeOver()
    {
        // When the timer fires without a list, initialization is forced to true and the queued
        // action still runs; ItemInfoDic may then be empty, and GetItemInfo returns null.
        if (IsInitialized == false)
        {
            Debug.Log("InAppPurchase Init Time Over.");
            IsInitialized = true;
        }
    }

    void Start()
    {
        // The order matters: the plugin is created and given the callback before SelectTarget,
        // whose success leads to Initialize.
        InAppCb = new InAppCallback();
        InAppPlugin = gameObject.AddComponent<DRATADEXInAppPlugin>();
        InAppPlugin.createPlugin();
        InAppPlugin.setCallback(InAppCb);
        InAppPlugin.setLogged(false);

        SelectTarget();
    }

    void OnApplicationPause(bool isPause)
    {
        // Forwards pause and resume to the plugin's activity hooks.
        if (isPause)
            InAppPlugin.onActivityPaused();
        else
            InAppPlugin.onActivityResumed();
    }

#endregion
    #region Select Target
    /// <summary>
    /// 스토어 선택
    /// </summary>
    public void SelectTarget()
    {
        SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(true, eWaitID.SELECT_BILLINGTARGET); 

        InAppPlugin.iapSelectTarget(InAppCb);
    }

    #endregion

    #region Initialize
    public void Initialize()
    {
        // Cancelling first keeps a repeated Initialize from leaving an earlier timer pending; the
        // delay is 10 seconds.
        CancelInvoke("OnInitializeTimeOver");
        Invoke("OnInitializeTimeOver", 10);
        // The int result is ignored; readiness comes only from GET_ITEM_LIST or from the timeout.
        InAppPlugin.iapInitialize(BillingTarget, ItemPIDList, C2SHub2Plugin.C2SHub.APP_ID, IsAutoVerify);
    }
    #endregion

    public int GetItemIndex(string pid)
    {
        for (int i = 0; i < ItemPIDList.Length; i++)
        {
            if (pid == ItemPIDList[i])
                return i;
        }
        // Returns -1 when the pid is not in ItemPIDList.
        return -1;
    }

    // 서버에서 넘어온 정가 정보를 반환
    public ItemList GetItemInfo(int crystal_id)
    {
        // Returns null when nothing is stored for the key, for example before the item list has
        // arrived.
        ItemList itemInfo = null;
        ItemInfoDic.TryGetValue(crystal_id, out itemInfo);
        return itemInfo;
    }

    public int GetLebiBalance()
    {
        if (IsBillingTargetLebi)
        {
            // For target 8 this returns the plugin's balance for the current UID; any other target
            // gives -1.
            return InAppPlugin.iapRequestBalance(SingletonBehaviour<C2SHubManager>.Instance.UID);
        }
        return -1;
    }

    public void BuyItem(string pid)
    {
        // Only reserves a server transaction (type 0); the store purchase starts when
        // OnRecvTransaction gets the reply.
        SelectedPID = pid;
        CurTransaction = null;

        CS_PurchaseTransaction sendMsg = new CS_PurchaseTransaction();
        sendMsg.type = 0;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
    }

    public void OnRecvTransaction(byte[] transaction, byte type)
    {
        // Type 0 answers a reservation: with a selected pid the store purchase starts for quantity
        // 1 with OrderKey as extra info, and without one the reservation is released. Type 1
        // confirms a release and drops the id.
        if (type == 0)
        {
            CurTransaction = transaction;
            if (string.IsNullOrEmpty(SelectedPID) == false)
            {
                SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(true, eWaitID.PURCHASE); 
                InAppPlugin.iapBuyItem(SelectedPID, 1, SingletonBehaviour<C2SHubManager>.Instance.UID, OrderKey);
            }
            else
            {
                CancelTransaction();
            }
        }
        else if (type == 1)
        {
            CurTransaction = null;
        }
    }

    public void CancelTransaction()
    {
        if (CurTransaction != null)
        {
            CS_PurchaseTransaction sendMsg = new CS_PurchaseTransaction();
            sendMsg.type = 1;
            // Sends the held id back with type 1; CurTransaction stays set until OnRecvTransaction
            // receives type 1.
            CNetConverter.ByteCopy(CurTransaction, sendMsg.transaction_id, CurTransaction.Length);
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
        }
    }

    public void SendBuyItemMsg(string pid, string strReceipt, string strSignature)
    {
        // Before sending, an open daily, monthly or one-year package box is closed if the bought
        // item is of that kind. Only the first open box in that order is checked.
        if (MenuMain.instance != null)
        {
            crystal CrystalData = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(pid);
            if (CrystalData != null)
            {
                if (MenuMain.instance.MsgBoxDailyPackage != null && MenuMain.instance.MsgBoxDailyPackage.gameObject.activeSelf)
                {
                    if (CrystalData.IsDailyPackage)
                    {
                        MenuMain.instance.MsgBoxDailyPackage.Close();
                    }
                }
                else if (MenuMain.instance.MsgBoxMonthlyPackage != null && MenuMain.instance.MsgBoxMonthlyPackage.gameObject.activeSelf)
                {
                    if (CrystalData.IsMonthlyPackage)
                    {
                        MenuMain.instance.MsgBoxMonthlyPackage.Close();
                    }
                }
                else if (MenuMain.instance.MsgBox1YearPackage != null && MenuMain.instance.MsgBox1YearPackage.gameObject.activeSelf)
                {
                    if (CrystalData.Is1YearPackage)
                    {
                        MenuMain.instance.MsgBox1YearPackage.Close();
                    }
                }
            }
        }

        // Both messages carry the item id, its selection id and the ASCII receipt bytes; only the
        // non-Lebi message also carries the signature.
        if (IsBillingTargetLebi)
        {
            CS_ShopBuyStoneForLebi sendMsgS_ShopBuyStone = new CS_ShopBuyStoneForLebi();
            sendMsgS_ShopBuyStone.id = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(pid).crystal_id;

            sendMsgS_ShopBuyStone.selection_id = Singleton<CashPriceManager>.Instance.GetSelectionID(sendMsgS_ShopBuyStone.id);

            byte[] byStrReceipt = Encoding.ASCII.GetBytes(strReceipt);
            CNetConverter.ByteCopy(byStrReceipt, sendMsgS_ShopBuyStone.receipt, byStrReceipt.Length);

            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsgS_ShopBuyStone);
        }
        else
        {
            CS_ShopBuyStone sendMsgS_ShopBuyStone = new CS_ShopBuyStone();
            sendMsgS_ShopBuyStone.id = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(pid).crystal_id;

            sendMsgS_ShopBuyStone.selection_id = Singleton<CashPriceManager>.Instance.GetSelectionID(sendMsgS_ShopBuyStone.id);

            byte[] byStrReceipt = Encoding.ASCII.GetBytes(strReceipt);
            byte[] byStrSignature = Encoding.ASCII.GetBytes(strSignature);
            CNetConverter.ByteCopy(byStrReceipt, sendMsgS_ShopBuyStone.receipt, byStrReceipt.Length);
            CNetConverter.ByteCopy(byStrSignature, sendMsgS_ShopBuyStone.signature, byStrSignature.Length);

            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsgS_ShopBuyStone);
        }
    }

    /// <summary>
    /// Resets the in-memory transaction as well as the persisted selection.
    /// </summary>
    public void ClearSelectedItemInfo()
    {
        CurTransaction = null;
        SelectedPID = null;
        SelectedReceipt = null;
        SelectedSignature = null;
    }

    bool HasSelectedItemInfo()
    {
        // Lebi purchases store no signature, so only the pid and receipt are required on that
        // path.
        if (IsBillingTargetLebi)
        {
            return string.IsNullOrEmpty(SelectedPID) == false
                && string.IsNullOrEmpty(SelectedReceipt) == false;
        }
        else
        {
            return string.IsNullOrEmpty(SelectedPID) == false
                && string.IsNullOrEmpty(SelectedReceipt) == false
                && string.IsNullOrEmpty(SelectedSignature) == false;
        }
    }

    public void SendSelectedBuyItemMsg(byte[] transaction)
    {
        // Takes a server transaction id and sends the stored purchase data again for it; if the
        // stored data is incomplete, the transaction is released instead.
        CurTransaction = transaction;
        
        if (HasSelectedItemInfo())
        {
            SendBuyItemMsg(SelectedPID, SelectedReceipt, SelectedSignature);
        }
        else
        {
            CancelTransaction();
        }
    }
}
