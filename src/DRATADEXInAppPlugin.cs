/*
 * Bridges Unity C# to a Java in-app billing object on Android. The public overrides forward each
 * request to that object by method name. Results come back through the private one-string methods,
 * and createPlugin hands the Java object this GameObject's name so it can address them. A purchase
 * result arrives in steps: setPid, setQuantity, setUid, setAdditionalInfo and setStateValue fill
 * static fields, then sendCallback(state) parses the collected stateValue, passes everything to
 * the IInAppCallback and clears the fields. License and target results skip that staging and go
 * straight to their own callbacks.
 */
using UnityEngine;

public class DRATADEXInAppPlugin : DRATADEXInAppPluginInterface
{
    // callback Instance
    private static IInAppCallback Icb; // In App Purchase
    private static ILicenseCallback Ilicensecb; // License
    private static ISelectTargetCallback Itargetcb; // SELECT_TARGET
    /// <summary>
    /// Set by createPlugin; every forwarding method below calls into it, so createPlugin has to run
    /// first.
    /// </summary>
    private AndroidJavaObject exClass;

    // private value
    private static ItemList[] itemList;
    private static ErrorStateValue errorStateValue;
    private static string pid;
    private static int quantity;
    private static string uid;
    private static string additionalInfo;
    private static System.Object stateValue;

    public DRATADEXInAppPlugin()
    {

    }

    public override void createPlugin()
    {
        // Gets the current Android activity from UnityPlayer; the Java constructor takes it
        // together with gameObject.name.
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        exClass = new AndroidJavaObject("com.galrarex.module.inapp.unityplugin.InAppUnityPlugin", unityActivity, gameObject.name);
    }

    public override void setCallback(IInAppCallback IinAppCallback)
    {
        Icb = IinAppCallback;
    }

    public override int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify)
    {
        // Returns the Java method's int result unchanged; DRATADEXInAppPurchaseManager.Initialize
        // does not use it.
        return exClass.Call<int>("iapInitialize", billingTarget, pids, appid, autoVerify);
    }

    public override void iapUninitialize()
    {
        exClass.Call("iapUninitialize");
    }

    public override void iapStoreStart()
    {
        exClass.Call("iapStoreStart");
    }

    public override void iapStoreEnd()
    {
        exClass.Call("iapStoreEnd");
    }

    public override void iapRestoreItem(string uid)
    {
        exClass.Call("iapRestoreItem", uid);
    }

    public override void iapBuyItem(string pid, int quantity, string uid, string additionalInfo)
    {
        exClass.Call("iapBuyItem", pid, quantity, uid, additionalInfo);
    }

    public override void iapUseTestServer()
    {
        exClass.Call("iapUseTestServer");
    }

    public override void iapBuyFinish()
    {
        exClass.Call("iapBuyFinish");
    }

    // 결제타겟 Lebi일 경우, 보유 체리포인트 조회 API
    public override int iapRequestBalance(string uid)
    {
        return exClass.Call<int>("iapRequestBalance", uid);
    }

    // 라이선스 체크 API
    public override void iapAuthorizeLicense(ILicenseCallback licenseCallback)
    {
        // The callback is stored before the Java call so it is already in place when the result
        // comes back through setAUTHORIZE_LICENSE_SUCCESS or setAUTHORIZE_LICENSE_FAILED.
        Ilicensecb = licenseCallback;
        exClass.Call("iapAuthorizeLicense");
    }

    // 목적지 설정 API
    public override void iapSelectTarget(ISelectTargetCallback selectTargetCallback)
    {
        // Stored before the Java call for the same reason; the result returns through
        // setTARGETING_SUCCESS or setTARGETING_FAILED.
        Itargetcb = selectTargetCallback;
        exClass.Call("iapSelectTarget");
    }

    public override void setLogged(bool b)
    {
        exClass.Call("setLogged", b);
    }

    public override void onActivityResumed()
    {
        exClass.Call("onActivityResumed");
    }

    public override void onActivityPaused()
    {
        exClass.Call("onActivityPaused");
    }

    public override string getVersion()
    {
        return exClass.Call<string>("getVersion");
    }

    //===================================CallBackStateValue SETTER & sendCallback =========================
    private void setPid(string _pid)
    {
        pid = _pid;
    }

    private void setQuantity(string _quantity)
    {
        // java의 long 타입은 parameter 타입으로 사용 할 수 없기 때문에 int로 변환 해줍니다.
        quantity = _quantity != null ? int.Parse(_quantity) : -1;

        Debug.Log("setQuantity : " + _quantity);
    }

    //구매 시 파라미터로 넘긴 유저 ID
    private void setUid(string _uid)
    {
        uid = _uid;

        // A null uid is replaced with the literal text "null", so after setUid has run the
        // callbacks receive text rather than null.
        if (uid == null)
        {
            uid = "null";
        }

        Debug.Log("setUid : " + uid);
    }

    private void setAdditionalInfo(string _additionalInfo)
    {
        additionalInfo = _additionalInfo;

        if (additionalInfo == null)
        {
            additionalInfo = "null";
        }

        Debug.Log("setAdditionalInfo : " + additionalInfo);
    }

    private void setStateValue(string _stateValue)
    {
        // Kept as object because sendCallback later replaces the string with an ItemList[], a
        // string[] or an ErrorStateValue, depending on the state.
        stateValue = _stateValue;

        if (stateValue == null)
        {
            stateValue = "null";
        }

        Debug.Log("setStateValue : " + stateValue);
    }

    /// <summary>
    /// Dispatches on the state name after the setters have run. Each known state reshapes
    /// stateValue for its callback, and every branch, including an unknown state, ends in
    /// resetSetting.
    /// </summary>
    private void sendCallback(string state)
    {
        if ("GET_ITEM_LIST".CompareTo(state) == 0)
        {
            // The GET_ITEM_LIST payload is a flat tab-separated list with six fields per product:
            // id, formatted price, title, description, currency code and amount in micros. For
            // example, 12 tokens give an array of 2 items.
            string[] strTokens = ((string)stateValue).Split('\t');

            Debug.Log("strTokens.Length : " + strTokens.Length);

            itemList = new ItemList[(strTokens.Length / 6)];
            int idx = 0;

            int cnt = 0;
            foreach (var token in strTokens)
            {
                // cnt % 6 chooses the field, and idx advances only after the sixth field, so the
                // next token starts a new ItemList.
                switch (cnt % 6)
                {
                    case 0:
                        itemList[idx] = new ItemList();
                        itemList[idx].productID = token;
                        cnt++;
                        break;
                    case 1:
                        itemList[idx].formattedString = token;
                        cnt++;
                        break;
                    case 2:
                        itemList[idx].localizedTitle = token;
                        cnt++;
                        break;
                    case 3:
                        itemList[idx].localizedDescription = token;
                        cnt++;
                        break;
                    case 4:
                        itemList[idx].currencyCode = token;
                        cnt++;
                        break;
                    case 5:
                        {
                            long messageType = 0;
                            if(token != null)
                            {
                                // amountMicros is parsed as a long; the null branch leaves it at
                                // 0.
                                messageType = long.Parse(token);
                            }
                            else
                            {
                                messageType = 0;
                            }
                            itemList[idx].amountMicros = messageType;
                            idx++;
                            cnt++;
                            break;
                        }
                    default:
                        break;
                }
            }

            // quantity is replaced by the number of complete items parsed (2 in the 12-token
            // example), not the value from setQuantity.
            quantity = idx;

            stateValue = itemList;

            if (stateValue == null)
            {
                stateValue = "stateValue null";
            }

            // additionalInfo is passed in the orderKey position. The manager keeps it as OrderKey
            // and hands it back to iapBuyItem.
            Icb.GET_ITEM_LIST(pid, quantity, uid, additionalInfo, stateValue);

            resetSetting();
        }
        else if ("BUY_SUCCESS".CompareTo(state) == 0)
        {
            // Success and restore payloads stay as the full tab-split string array, and the
            // receiver reads fields by fixed index.
            stateValue = ((string)stateValue).Split('\t');
            Icb.BUY_SUCCESS(pid, quantity, uid, additionalInfo, stateValue);

            resetSetting();
        }
        else if ("BUY_FAILED".CompareTo(state) == 0)
        {
            // Only the first three tokens are used, as errorCode, errorValue and errorMsg. Later
            // tokens are ignored, and a missing token leaves its field null.
            string[] strTokens = ((string)stateValue).Split('\t');

            errorStateValue = new ErrorStateValue();
            int cnt = 0;
            foreach (var token in strTokens)
            {
                switch (cnt)
                {
                    case 0:
                        errorStateValue.errorCode = token;
                        cnt++;
                        break;
                    case 1:
                        errorStateValue.errorValue = token;
                        cnt++;
                        break;
                    case 2:
                        errorStateValue.errorMsg = token;
                        cnt++;
                        break;
                    default:
                        break;
                }
            }

            stateValue = errorStateValue;

            if (stateValue == null)
            {
                stateValue = "stateValue null";
            }

            Icb.BUY_FAILED(pid, quantity, uid, additionalInfo, stateValue);

            resetSetting();
        }
        else if ("BUY_CANCELED".CompareTo(state) == 0)
        {
            // Cancel and update results pass the raw stateValue string through without parsing.
            Icb.BUY_CANCELED(pid, quantity, uid, additionalInfo, stateValue);

            resetSetting();
        }
        else if ("RESTORE_SUCCESS".CompareTo(state) == 0)
        {
            stateValue = ((string)stateValue).Split('\t');
            Icb.RESTORE_SUCCESS(pid, quantity, uid, additionalInfo, stateValue);

            resetSetting();
        }
        else if ("PURCHASE_UPDATED".CompareTo(state) == 0)
        {
            Icb.PURCHASE_UPDATED(pid, quantity, uid, additionalInfo, stateValue);
            resetSetting();
        }
        else
        {
            resetSetting();
        }
    }

    /// <summary>
    /// Clears the staging after each dispatch; quantity goes to 0 here, not -1.
    /// </summary>
    private void resetSetting()
    {
        pid = null;
        quantity = 0;
        uid = null;
        additionalInfo = null;
        stateValue = null;
    }

    private void setAUTHORIZE_LICENSE_SUCCESS(string stateValue)
    {
        Ilicensecb.AUTHORIZE_LICENSE_SUCCESS(stateValue);
    }

    private void setAUTHORIZE_LICENSE_FAILED(string stateValue)
    {
        Ilicensecb.AUTHORIZE_LICENSE_FAILED(stateValue);
    }

    private void setTARGETING_SUCCESS(string target)
    {
        // The target arrives as text and is parsed to an int before it reaches the callback.
        Itargetcb.TARGETING_SUCCESS(int.Parse(target));
    }

    private void setTARGETING_FAILED(string error)
    {
        Itargetcb.TARGETING_FAILED(int.Parse(error));
    }
}
