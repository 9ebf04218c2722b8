/*
 * Forwards log text to the Unity console through Debug.Log.
 */
using UnityEngine;

public class LogMsgBoxManager : Singleton<LogMsgBoxManager>
{
    LogMsgBoxManager()
    {
    }

    public void AddLog(string logStr, bool bClearPrevLogs = false)
    {
        Debug.Log(logStr);
    }
}
