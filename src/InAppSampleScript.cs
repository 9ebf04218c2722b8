/*
 * A test screen that drives C2SInAppPlugin through on-screen buttons and logs whatever the plugin
 * sends back. Start adds the plugin component and registers one InAppCB. That object implements
 * the purchase, license and target-selection callback interfaces, so the same instance is also
 * passed to iapSelectTarget and iapAuthorizeLicense. OnGUI draws six buttons stacked in one
 * column. Results arrive in InAppCB, which casts stateValue to a type that depends on the
 * callback. After a successful purchase it calls iapBuyFinish through the static plugin field.
 */
using UnityEngine;
using System;

public class InAppSampleScript : MonoBehaviour {
    private const int btnNum = 6;
    /// <summary>
    /// Both dimensions are read once, when the class's static fields are first initialized, so
    /// later rotation or resizing does not move the buttons.
    /// </summary>
    private static int screenW = (Screen.width > Screen.height) ? Screen.width : Screen.height;
    private static int screenH = (Screen.height > Screen.width) ? Screen.height : Screen.width;
    private static int btnWidth = 150;
    private static int btnHeight = 50;

    /// <summary>
    /// Centres the column horizontally; on a 1920 by 1080 screen, screenW is 1920, so btnX = 960 -
    /// 75 = 885.
    /// </summary>
    private int btnX = screenW / 2 - btnWidth / 2;
    /// <summary>
    /// With screenH at 1920, this gives 320 - 50 = 270 for the top of the first button.
    /// </summary>
    private int btnY = screenH / 6 - btnHeight;
    /// <summary>
    /// Stacks buttons with no gap: row i starts i button heights below btnY, so with btnY at 270,
    /// row 2 starts at 370.
    /// </summary>
    int computePosY(int i) {
        return this.btnY + btnHeight * i;
    }

    /// <summary>
    /// Static so that the nested InAppCB, which has no reference to this component, can call
    /// iapBuyFinish on it.
    /// </summary>
    private static C2SInAppPlugin inAppPlugin;
    private InAppCB inappcb;

    // Use this for initialization
    void Start()
    {
        this.inappcb = new InAppCB();

        //Create InAppPlugin(for C2S)
        inAppPlugin = gameObject.AddComponent<C2SInAppPlugin>() as C2SInAppPlugin;
        // createPlugin runs before setCallback, and both run in Start. OnGUI and
        // OnApplicationPause use inAppPlugin without a null check, so they depend on Start having
        // run first.
        inAppPlugin.createPlugin();

        //Set Callback
        inAppPlugin.setCallback(this.inappcb);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            inAppPlugin.onActivityPaused();
        }
        else
        {
            inAppPlugin.onActivityResumed();
        }
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, but GUI.Button returns true only for the event
    /// in which the button is clicked, so each action fires once per click.
    /// </summary>
    void OnGUI()
    {
        string PID1 = "com.galrarex.mi.global.test"; // GooglePlay PID

        // Each i++ hands the current row to one button and then advances, so the six buttons take
        // rows 0 to 5 in the order they appear.
        int i = 0;

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "SelectTarget"))
        {
            Debug.Log("SelectTarget");
            inAppPlugin.iapSelectTarget(inappcb);
        }
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "AuthorizeLicense"))
        {
            Debug.Log("AuthorizeLicense");
            inAppPlugin.iapAuthorizeLicense(inappcb);
        }
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "initialize"))
        {
            Debug.Log("initialize");

            string[] networkKeys = { "a", "b", "c" };

            // iapUseTestServer is called immediately before iapInitialize on every click of this
            // button.
            inAppPlugin.iapUseTestServer();
            inAppPlugin.iapInitialize(4, networkKeys, "Q02010123610", true);
        }
        //iapStoreStart will be deprecated
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "iapStoreStart"))
        {
            Debug.Log("iapStoreStart");
            inAppPlugin.iapStoreStart();
        }

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "iapBuyItem"))
        {
            Debug.Log("iapBuyItem");
            inAppPlugin.iapBuyItem("Q02D10123611", 1, "123456", "abc1234");
        }
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Exit"))
        {
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
        }
    }

    /// <summary>
    /// Implements three callback interfaces on one class, so a single instance receives purchase,
    /// license and target-selection results. Every handler only logs, apart from the iapBuyFinish
    /// call in BUY_SUCCESS.
    /// </summary>
    class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
    {
        public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("GET_ITEM_LIST");

            // stateValue must be an ItemList array here, or the cast throws InvalidCastException.
            // An empty array logs only the GET_ITEM_LIST line.
            ItemList[] itemList = (ItemList[])stateValue;
            // pid, quantity, hubuid and orderKey are not used by this callback. Each entry logs
            // its product ID, formatted price, localized title and description, currency code and
            // amountMicros.
            for (int i = 0; i < itemList.Length; i++)
            {
                Debug.Log("==========itemList[" + i + "]==========");
                Debug.Log("pid      : " + itemList[i].productID);
                Debug.Log("price    : " + itemList[i].formattedString);
                Debug.Log("itemname : " + itemList[i].localizedTitle);
                Debug.Log("itemdiv  : " + itemList[i].localizedDescription);
                Debug.Log("currencyCode : " + itemList[i].currencyCode);
                Debug.Log("amountMicros  : " + itemList[i].amountMicros);
            }
        }
        public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("BUY_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            // stateValue is a string array. Element 0 holds the market type as a number and
            // element 1 holds the market name, and the other indices read below depend on that
            // market.
            String[] stateArg = (String[])stateValue;
            Debug.Log("stateValue MARKET_NAME : " + stateArg[1]);


            // Int32.Parse throws FormatException if element 0 is not an integer. A value that
            // matches no case goes to default and logs nothing more.
            switch ((MARKET_TYPE)Int32.Parse(stateArg[0]))
            {
                case MARKET_TYPE.TSTORE:
                    // Each case reads its own fixed indices, for example 4 here or 13 through 19
                    // in the PLASMA case. An array shorter than the highest index a case reads
                    // throws IndexOutOfRangeException.
                    Debug.Log("stateValue TSTORE_TRANSACTION : " + stateArg[4]);
                    break;
                case MARKET_TYPE.OLLEHMARKET:
                    Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + stateArg[6]);
                    Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + stateArg[7]);
                    break;
                case MARKET_TYPE.OZSTORE:
                    Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateArg[8]);
                    //Ver3.0.1.1-Global.ozStore update
                    Debug.Log("stateValue OZSTORE_UKEY : " + stateArg[37]);
                    Debug.Log("stateValue OZSTORE_TXID : " + stateArg[38]);
                    break;
                case MARKET_TYPE.THIRDPARTY:
                    Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + stateArg[9]);
                    break;
                case MARKET_TYPE.QIIP:
                    Debug.Log("stateValue QIIP_DATELOCAL : " + stateArg[10]);
                    break;
                case MARKET_TYPE.HAMI:
                    //추가 (v3.1.4)
                    Debug.Log("stateValue HAMI_DATELOCAL : " + stateArg[11]);
                    break;
                case MARKET_TYPE.LEBI:
                    Debug.Log("stateValue LEBI_BILLINGNUM : " + stateArg[12]);
                    break;
                case MARKET_TYPE.PLASMA:
                    Debug.Log("stateValue PLASMA_PAYMENTID : " + stateArg[13]);
                    Debug.Log("stateValue PLASMA_PURCHASEID : " + stateArg[14]);
                    Debug.Log("stateValue PLASMA_ITEMID : " + stateArg[15]);
                    Debug.Log("stateValue PLASMA_VERIFYURL : " + stateArg[16]);
                    Debug.Log("stateValue PLASMA_PARAM1 : " + stateArg[17]);
                    Debug.Log("stateValue PLASMA_PARAM2 : " + stateArg[18]);
                    Debug.Log("stateValue PLASMA_PARAM3 : " + stateArg[19]);
                    break;
                case MARKET_TYPE.AMAZON:
                    Debug.Log("stateValue AMAZON_PRODUCTID : " + stateArg[21]);
                    Debug.Log("stateValue AMAZON_USERID : " + stateArg[22]);
                    Debug.Log("stateValue AMAZON_RECEIPTID : " + stateArg[23]);
                    Debug.Log("stateValue AMAZON_REQUESTID : " + stateArg[24]);
                    //Ver3.0.1.1-Global.amazon update
                    Debug.Log("stateValue AMAZON_MARKETPLACE : " + stateArg[40]);
                    break;
                case MARKET_TYPE.KDDI:
                    Debug.Log("stateValue KDDI_TRANSACTION : " + stateArg[25]);
                    Debug.Log("stateValue KDDI_SIGNATURE : " + stateArg[26]);
                    break;
                case MARKET_TYPE.MM:
                    Debug.Log("stateValue MM_ORDERID : " + stateArg[27]);
                    Debug.Log("stateValue MM_PURCHASEDATE : " + stateArg[28]);
                    break;

                default:
                    break;
            }




            //interface procedure is necessary at the end of callback procedure when you use C2SInApp.
            InAppSampleScript.inAppPlugin.iapBuyFinish();

        }
        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("BUY_FAILED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            // For failures, stateValue is an ErrorStateValue carrying errorCode, errorValue and
            // errorMsg rather than a string array.
            ErrorStateValue stateArg = (ErrorStateValue)stateValue;
            Debug.Log("stateValue errorCode : " + stateArg.errorCode);
            Debug.Log("stateValue errorValue : " + stateArg.errorValue);
            Debug.Log("stateValue errorMsg : " + stateArg.errorMsg);
        }
        public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("BUY_CANCELED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            // The concatenation calls ToString on stateValue, and a null stateValue is logged as
            // an empty string.
            Debug.Log("stateValue : " + stateValue);
        }
        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("RESTORE_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);

            // Reads the same string-array layout and per-market indices as BUY_SUCCESS, but this
            // handler makes no iapBuyFinish call.
            String[] stateArg = (String[])stateValue;
            Debug.Log("stateValue MARKET_NAME : " + stateArg[1]);


            switch ((MARKET_TYPE)Int32.Parse(stateArg[0]))
            {
                case MARKET_TYPE.TSTORE:
                    Debug.Log("stateValue TSTORE_TRANSACTION : " + stateArg[4]);
                    break;
                case MARKET_TYPE.OLLEHMARKET:
                    Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + stateArg[6]);
                    Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + stateArg[7]);
                    break;
                case MARKET_TYPE.OZSTORE:
                    Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateArg[8]);
                    //Ver3.0.1.1-Global.ozStore update
                    Debug.Log("stateValue OZSTORE_UKEY : " + stateArg[37]);
                    Debug.Log("stateValue OZSTORE_TXID : " + stateArg[38]);
                    break;
                case MARKET_TYPE.THIRDPARTY:
                    Debug.Log("stateValue THIRDPARTY_ADDITIONALINFO : " + stateArg[9]);
                    break;
                case MARKET_TYPE.QIIP:
                    Debug.Log("stateValue QIIP_DATELOCAL : " + stateArg[10]);
                    break;
                case MARKET_TYPE.HAMI:
                    //추가 (v3.1.4)
                    Debug.Log("stateValue HAMI_DATELOCAL : " + stateArg[11]);
                    break;
                case MARKET_TYPE.LEBI:
                    Debug.Log("stateValue LEBI_BILLINGNUM : " + stateArg[12]);
                    break;
                case MARKET_TYPE.PLASMA:
                    Debug.Log("stateValue PLASMA_PAYMENTID : " + stateArg[13]);
                    Debug.Log("stateValue PLASMA_PURCHASEID : " + stateArg[14]);
                    Debug.Log("stateValue PLASMA_ITEMID : " + stateArg[15]);
                    Debug.Log("stateValue PLASMA_VERIFYURL : " + stateArg[16]);
                    Debug.Log("stateValue PLASMA_PARAM1 : " + stateArg[17]);
                    Debug.Log("stateValue PLASMA_PARAM2 : " + stateArg[18]);
                    Debug.Log("stateValue PLASMA_PARAM3 : " + stateArg[19]);
                    break;
                case MARKET_TYPE.AMAZON:
                    Debug.Log("stateValue AMAZON_PRODUCTID : " + stateArg[21]);
                    Debug.Log("stateValue AMAZON_USERID : " + stateArg[22]);
                    Debug.Log("stateValue AMAZON_RECEIPTID : " + stateArg[23]);
                    Debug.Log("stateValue AMAZON_REQUESTID : " + stateArg[24]);
                    //Ver3.0.1.1-Global.amazon update
                    Debug.Log("stateValue AMAZON_MARKETPLACE : " + stateArg[40]);
                    break;
                case MARKET_TYPE.KDDI:
                    Debug.Log("stateValue KDDI_TRANSACTION : " + stateArg[25]);
                    Debug.Log("stateValue KDDI_SIGNATURE : " + stateArg[26]);
                    break;
                case MARKET_TYPE.MM:
                    Debug.Log("stateValue MM_ORDERID : " + stateArg[27]);
                    Debug.Log("stateValue MM_PURCHASEDATE : " + stateArg[28]);
                    break;

                default:
                    break;
            }
        }
        public void PURCHASE_UPDATED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
            Debug.Log("PURCHASE_UPDATED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            Debug.Log("stateValue : " + stateValue);
        }

        /// <summary>
        /// Reached through the ILicenseCallback role of inappcb, which OnGUI passes to
        /// iapAuthorizeLicense; success and failure only log stateValue.
        /// </summary>
        public void AUTHORIZE_LICENSE_SUCCESS(System.Object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);

        }

        public void AUTHORIZE_LICENSE_FAILED(System.Object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
        }

        /// <summary>
        /// Reached through the ISelectTargetCallback role of inappcb, which OnGUI passes to
        /// iapSelectTarget; the target or error code is only logged.
        /// </summary>
        public void TARGETING_SUCCESS(int target)
        {
            Debug.Log("TARGETING_SUCCESS " + target);
        }

        public void TARGETING_FAILED(int error)
        {
            Debug.Log("TARGETING_FAILED " + error);
        }
    }
}
