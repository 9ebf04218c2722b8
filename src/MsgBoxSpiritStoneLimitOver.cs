/*
 * A popup that warns when the spirit stone inventory holds more than its maximum and offers a
 * combine button and a sell button. Open reads the inventory's over-limit flag. If the flag is
 * clear it hides the box and returns false. Otherwise it brings the top object forward in depth,
 * fills the texts and the current/max count label, and decides whether the close button shows.
 * While enabled, the box is registered with the app back-button manager, and OnClose puts the top
 * object back where Init found it.
 */
using UnityEngine;

public class MsgBoxSpiritStoneLimitOver : MsgBoxMultiBtnBahviour
{
    public UILabel m_CurLimitLabel;
    public GameObject m_TopObj;
    public GameObject m_CloseBtnObj;
    /// <summary>
    /// Captured once by Init, moved by Open, and restored by OnClose.
    /// </summary>
    private Vector3 m_TopObjOriginPos;
    private UIRoot m_Root;
    private bool m_IsInit;

    private void OnEnable()
    {
        // OnEnable can run many times, so the check keeps the box registered only once.
        if (!AppBackButtonManager.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.AddObject(this);
            AppBackButtonManager.Instance.Waiting = false;
        }
    }

    private void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    private void Init()
    {
        // Caching runs only once, and only when a top object is assigned; m_Root is likewise found
        // only then, and Open reads it only under the same non-null check.
        if (!m_IsInit)
        {
            if (m_TopObj != null)
            {
                m_TopObjOriginPos = m_TopObj.transform.position;
                m_Root = NGUITools.FindInParents<UIRoot>(this.gameObject);
            }
            m_IsInit = true;
        }
    }

    public bool Open()
    {
        Init();

        // Below the limit the box hides itself if visible, and the false result tells the caller
        // nothing was shown.
        if (!Singleton<SpiritStoneInventory>.Instance.IsSpiritStoneCntOver)
        {
            if (gameObject.activeSelf)
            {
                Close(true); 
            }
            return false;
        }

        MenuMain.instance.SetPopupMenuUnShow(true);
        if (m_TopObj != null)
        {
            // Keeps x and y and places the top object in front of this box by twice the root's z
            // scale; with the box at z 0 and a root z scale of 0.5, the new z is -1.
            m_TopObj.transform.position = new Vector3(m_TopObjOriginPos.x, m_TopObjOriginPos.y, gameObject.transform.position.z - m_Root.transform.localScale.z * 2f);
        }
        Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_have_excess"), SingletonBehaviour<DBManager>.Instance.GetText("ui_item_have_exc_caution"), OnClose,
            new BtnInfo(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine"), OnClickCombineBtn, true),
            new BtnInfo(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_menu_sell"), OnClickSellBtn, true));
        m_CurLimitLabel.text = string.Format("[FEF2A2]{0}[-] {1}[C5FE00]/{2}[-]", SingletonBehaviour<DBManager>.Instance.GetText("ui_error_limitover_now")
            , Singleton<SpiritStoneInventory>.Instance.CurSpiritStoneCnt, Singleton<SpiritStoneInventory>.Instance.MaxSpiritStoneCnt);                

        // The close button hides only when the main scene is on a page other than MAIN; any other
        // scene, or the MAIN page, shows it.
        m_CloseBtnObj.SetActive((SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN
                && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
                || SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.MAIN);

        return true;
    }

    private void OnClickCombineBtn()
    {
        // On the main page the menu is advanced with RightArrowClick instead of closing this box;
        // in every case the spirit stone screen then opens in combine mode.
        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN
            && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
        {
            MenuMain.instance.RightArrowClick();
        }
        else
        {
            Close(true);
        }
        MsgBoxManager.Instance.SpiritStoneMain.Open(false, null, null, true, false);        
    }

    private void OnClickSellBtn()
    {
        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN
            && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
        {
            MenuMain.instance.RightArrowClick();
        }
        else
        {
            Close(true);
        }
        MsgBoxManager.Instance.SpiritStoneMain.Open(true, null, null, false, false);
    }

    /// <summary>
    /// Passed to the base Open as the close callback, so every close undoes the depth change made
    /// in Open.
    /// </summary>
    private void OnClose()
    {
        if (m_TopObj != null)
        {
            m_TopObj.transform.position = m_TopObjOriginPos;
        }
    }

    private void CloseBtnClick()
    {
        Close(true);
    }

    public void AppBackButtonClick()
    {
        AppBackButtonManager.Instance.Waiting = false;
    }
}
