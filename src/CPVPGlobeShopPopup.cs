/*
 * Confirmation popup for a globe shop purchase: Awake fills the description, OK sends a
 * CS_ShopGlobe request and closes, and Cancel just closes.
 */
using UnityEngine;

public class CPVPGlobeShopPopup : MonoBehaviour {

    public UILabel LabelDesc;
    public Object NetworkReceiver;

    void Awake()
    {
        LabelDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_battleball_charge_cash"), 10, 4);
    }

    void CancelBtnClick()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

	void OkBtnClick()  
    {
        if (NetworkReceiver != null)
        {
            // The optional receiver is registered for the SC_SHOP_GLOBE reply before the request
            // goes out, since this popup is destroyed right after sending.
            SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_SHOP_GLOBE, NetworkReceiver);
        }

        CS_ShopGlobe msg = new CS_ShopGlobe();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
