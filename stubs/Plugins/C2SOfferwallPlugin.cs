// Stand-in for the offerwall plug-in (C2SOfferwallPlugin and its callback C2SOfferwallCallback): a
// wall of advertisers' offers that reward the player, opened for the uid given at initialize. No
// offer server is reached: a wall that is shown opens and closes at once, with no offer, and tells
// the callback so (-11 open, then -12 close).
using UnityEngine;

public interface C2SOfferwallCallback
{
    void onOfferwallCallback(int result);
}

public class C2SOfferwallPlugin : MonoBehaviour
{
    C2SOfferwallCallback m_Callback;
    string m_Uid;

    public void createPlugin() { }
    public void setLogged(bool log) { }
    public void onActivityPaused() { }
    public void onActivityResumed() { }
    public void initialize(string uid, bool isTest, C2SOfferwallCallback callback)
    {
        m_Uid = uid;
        m_Callback = callback;
    }

    public void showEx(string json)
    {
        Debug.Log("Offerwall: wall " + json + " for " + m_Uid);
        m_Callback.onOfferwallCallback(-11);
        m_Callback.onOfferwallCallback(-12);
    }
}
