// Stand-in for the store's billing module, the Java class
// com.galrarex.module.inapp.unityplugin.InAppUnityPlugin behind the project's DRATADEXInAppPlugin.
// No store is reached. It answers as the module does: the event's fields one by one (setPid,
// setQuantity, setUid, setAdditionalInfo, setStateValue), then sendCallback(event), each sent by name
// to the bridge's GameObject (the name given at creation). The store is the device's own (target 1);
// the products asked for are offered with no price; a purchase is never paid (BUY_FAILED); the
// licence check always refuses; there is no prepaid balance.
using System.Linq;

namespace UnityEngine
{
    public class InAppUnityPlugin
    {
        readonly string m_Receiver;
        public InAppUnityPlugin(string receiver) { m_Receiver = receiver; }

        public void iapSelectTarget() { Send("setTARGETING_SUCCESS", "1"); }

        public int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify)
        {
            // Six tab-separated fields a product: id, formatted price, title, description, currency, micros.
            string list = string.Join("\t", pids.Select(pid => string.Join("\t", pid, "", pid, "", "", "0")));
            Event("GET_ITEM_LIST", null, 0, null, null, list);
            return 0;
        }

        public void iapBuyItem(string pid, int quantity, string uid, string additionalInfo)
        {
            // Error code, value and message.
            Event("BUY_FAILED", pid, quantity, uid, additionalInfo, "-1\t0\tunpaid: no payment is possible on this device");
        }

        public void iapAuthorizeLicense() { Send("setAUTHORIZE_LICENSE_FAILED", "not licensed"); }

        public int iapRequestBalance(string uid) { return 0; }

        void Event(string state, string pid, int quantity, string uid, string additionalInfo, string stateValue)
        {
            Send("setPid", pid);
            Send("setQuantity", quantity.ToString());
            Send("setUid", uid);
            Send("setAdditionalInfo", additionalInfo);
            Send("setStateValue", stateValue);
            Send("sendCallback", state);
        }

        void Send(string method, string value)
        {
            GameObject receiver = GameObject.Find(m_Receiver);
            if (receiver != null) receiver.SendMessage(method, value);
        }
    }
}
