// Stand-in for the notice plug-in (C2SMercuryPlugin): shows the operator's notices and events in a
// window of its own for a uid, and tells the callback's onMercuryResult(int) when the window closes.
// No notice server is reached, so there is nothing to show: each window closes at once and answers
// -10 (one of the codes the project takes as the window closing). The callback is the project's own
// IMercuryCallback, reached by name.
using UnityEngine;

public class C2SMercuryPlugin : MonoBehaviour
{
    object m_Callback;

    public void createPlugin() { }
    public void setLog(bool log) { }
    public void setIsUsingStaging(bool staging) { }
    public void setCallback(object callback) { m_Callback = callback; }
    public void setUid(string uid) { }
    public void setPaused() { }
    public void setResumed() { }

    public void mercuryShowEx(string uid, int type, string json)
    {
        Debug.Log("Mercury: window " + type + " for " + uid);
        bool found;
        Engine.Call(m_Callback, "onMercuryResult", -10, out found);
    }
}
