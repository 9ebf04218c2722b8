/*
 * Handles the device back key for the whole app as one persistent instance. UI objects register
 * themselves in AliveList as they open, and each back press calls a method named
 * AppBackButtonClick on the most recently added one through reflection. When the list is empty,
 * the press toggles the exit message box instead. Presses are ignored while network requests are
 * pending or a tutorial instance exists, and the Waiting flag lets only one press through until
 * RemoveObject clears it. The class also opens quit-only dialogs for maintenance, fatal messages
 * and detected tampering.
 */
using UnityEngine;
using System.Collections.Generic;

//뒤로가기버튼 전담
public class AppBackButtonManager : MonoBehaviour 
{
    static public AppBackButtonManager Instance
    {
        get;
        set;
    }
    public MsgBoxExit MsgExit;
    public List<object> AliveList = new List<object>();
    //'뒤로가기' 여러개 보낼 시 인터넷 연결 끊길 수 있어서 waiting으로 보냄
    public bool Waiting
    {
        get;
        set;
    }
    /// <summary>
    /// Mirror of AliveList.Count, refreshed every frame in Update before the Escape key is checked.
    /// </summary>
    public int ListCount;
    public MsgBoxYNBehaviour MsgBoxNotice = null;

    public void Initialize()
    {
    }

	// Use this for initialization
	void Awake () 
    {
        // Awake sets the static Instance and keeps the object across scene loads, so registrations
        // made in any scene reach the same list.
        Instance = this;
        DontDestroyOnLoad(gameObject);
	}
	
    void Start()
    {
        Waiting = false;
        MsgExit.gameObject.SetActive(false);
    }
	// Update is called once per frame
	void Update() 
    {
        // While a tutorial instance exists, the back key does nothing, and AddObject and
        // RemoveObject also leave the list untouched.
        if (TutorialManager.CreateInstance == true)
        {
            return;
        }

        ListCount = AliveList.Count;
        if (Input.GetKeyDown(KeyCode.Escape) && Waiting == false)
        {
            ExecuteBack();
            return;
        }
	}

    public void AddObject(object AddObject)
    {
        if (TutorialManager.CreateInstance == true)
        {
            return;
        }

        AliveList.Add(AddObject);
    }

    public void RemoveObject(object RemoveObject)
    {
        if (TutorialManager.CreateInstance == true)
        {
            return;
        }
            
        // Clearing Waiting here re-arms the back key. ExecuteBack sets it, and only a removal or
        // an empty-list press resets it.
        Waiting = false;
        AliveList.Remove(RemoveObject);
    }

    public void ClearList()
    {
        AliveList.Clear();
    }

    public bool IsHaveObject(object checkObject)
    {
        foreach (object kOb in AliveList)
        {
            // The comparison is by reference, so an object counts as present only if this exact
            // instance was added.
            if (kOb == checkObject)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Lets a popup report its open state in one call: true registers it and false unregisters it,
    /// with the same tutorial guard.
    /// </summary>
    public void AddORRemoveByActive(bool bActive, object targetObject)
    {
        if (true == bActive)
        {
            AddObject(targetObject);
        }
        else
        {
            RemoveObject(targetObject);
        }
    }
    
    public void ExecuteBack()
    {
        // A back press during any outstanding request or awaited response is dropped entirely, so
        // no popup closes and no exit box toggles.
        if (SingletonBehaviour<NetworkManager>.Instance.GetWaitResponseMsgListCount() > 0 ||
          SingletonBehaviour<NetworkManager>.Instance.GetWaitIDListCount() > 0)
        {
            return;
        }

        if (AliveList.Count == 0)
        {
            Waiting = false;
            // With nothing registered, each press alternately shows and hides the exit box.
            MsgExit.gameObject.SetActive(!MsgExit.gameObject.activeSelf);

            return;
        }
        if (Waiting == true)
        {
            return;
        }
        // Waiting is set before the call, so a second press arriving before the popup removes
        // itself is dropped.
        Waiting = true;
        // The last added object is treated as topmost. The target method may be public or
        // non-public but must be an instance method, and it is invoked with no arguments.
        object tempObject = AliveList[AliveList.Count - 1];
        System.Reflection.MethodInfo method = tempObject.GetType().GetMethod("AppBackButtonClick",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        if (null != method)
        {
            method.Invoke(tempObject, null);
        }

        Debug.Log("Execute Back Button");
        Debug.Log(tempObject);
    }

    void EscapeBtnClick()
    {
        ExecuteBack();
    }

    public void OpenQuitMsgBox(string desc_id)
    {
        OpenQuitMsgBox("game_end_exit", desc_id);
    }

    public void OpenQuitMsgBox(string title_id, string desc_id)
    {
        // Confirming quits the application. The close button is then hidden, so the box offers no
        // close control.
        MsgBoxNotice.Open(() =>
        {
            Application.Quit();
        }
        , title_id, desc_id, null, null, false);
        if ( MsgBoxNotice.m_CloseBtn != null)
            MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
    }

    public void OpenQuitMsgBoxByFullStrDesc(string descStr)
    {
        MsgBoxNotice.OpenByFullStrDesc( ()=>
        {
            Application.Quit();
        }
        , "game_end_exit", descStr, null, null, false);

        if (MsgBoxNotice.m_CloseBtn != null)
            MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
    }

    public void ShowServerStopPopup(GameObject prefab = null)
    {
        // Falls back to the MaintenanceNotice prefab under Resources when no prefab is passed.
        GameObject popup = Instantiate(prefab == null
            ? Resources.Load("Prefab/MaintenanceNotice")
            : prefab) as GameObject;

        popup.GetComponent<MaintenanceNotice>().OpenMaintenanceNotice();
    }

    public void OnHackDetected(string codeAndInfo)
    {
        // Input has the form code|info. For example, X|abc gives code X and info abc, while text
        // without the separator leaves info empty.
        string[] split = codeAndInfo.Split('|');

        string code = split.Length > 0 ? split[0] : string.Empty;
        string info = split.Length > 1 ? split[1] : string.Empty;

        Debug.Log(string.Format("HackDetected!! code : {0}, info : {1}", code, info));

        // Six known codes map to the numbers 100 to 105. Any other code, including an empty one,
        // opens the generic hacking dialog.
        switch (code)
        {
            case "E0191017":
            {
                OpenXigncodeErrorMsgBox(100);
                break;
            }

            case "E0191015":
            {
                OpenXigncodeErrorMsgBox(101);
                break;
            }

            case "E019100B":
            {
                OpenXigncodeErrorMsgBox(102);
                break;
            }

            case "E0191019":
            {
                OpenXigncodeErrorMsgBox(103);
                break;
            }

            case "E0191016":
            {
                OpenXigncodeErrorMsgBox(104);
                break;
            }

            case "E0191018":
            {
                OpenXigncodeErrorMsgBox(105);
                break;
            }

            default:
            {
                OpenQuitMsgBox("ui_hacking_sensing_title", "ui_hacking_sensing");
                break;
            }
        }
    }

    public void OpenXigncodeErrorMsgBox(int code)
    {
        // The description key is a fixed prefix followed by the number, so 102 yields the prefix
        // plus 102, under a fixed title key.
        OpenQuitMsgBox("xigncode_title", "xigncode_" + code );
    }
}
