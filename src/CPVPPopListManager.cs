/*
 * Keeps a list of queued popups and shows the most recently added one first. Remove drops an entry
 * and calls ProcNextPopup. ProcNextPopup finds a PVPPopListCall method on the last entry by
 * reflection and invokes it, and it does nothing on an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


public class CPVPPopListManager : Singleton<CPVPPopListManager>
{
    private List<Object> PopupList = new List<Object>();

    public void AddPopup(Object PopupMono)
    {
        PopupList.Add(PopupMono);
    }

    public void Remove(Object PopupMono)
    {
        PopupList.Remove(PopupMono);

        ProcNextPopup();
    }

    public bool IsHaveObject(Object checkObject)
    {
        foreach (var item in PopupList)
        {
            if (item == checkObject)
            {
                return true;
            }
        }
        return false;
    }

    public void ProcNextPopup()
    {
        if (PopupList.Count == 0)
        {
            return;
        }
        
        Object target = PopupList[PopupList.Count - 1];

        Type T = target.GetType();
        // The lookup matches public or non-public instance methods. An entry without such a method
        // is left as is and nothing is shown.
        MethodInfo Method = T.GetMethod("PVPPopListCall",
                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        if (null != Method)
        {
            Method.Invoke(target, null);
        }
    }
}
