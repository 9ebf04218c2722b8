/*
 * Shows a reusable dialog with a title, a description and two labelled buttons, and runs a
 * caller-supplied callback for the first, second or close button. Open fills the labels, stores
 * the three callbacks and increments an open counter. Each click handler saves that counter, runs
 * its callback, and hides the dialog only if the callback did not call Open again. While enabled,
 * the dialog is registered with the back-button manager, which routes a back press to the close
 * path. OpenHubLogin chooses which instance to show from the package popups that are currently
 * active.
 */
using System;
using UnityEngine;

public class MsgBox2BtnBehaviour : MonoBehaviour
{
    public UILabel m_TitleLabel;
    public UILabel m_DescLabel;
    public UILabel m_1stBtnLabel;
    public UILabel m_2ndBtnLabel;
    public UIButtonMessage m_CloseBtn;

    /// <summary>
    /// Any of the three callbacks may be null. A null callback means the click only hides the
    /// dialog.
    /// </summary>
    protected Action m_OnClick1stBtnFunc = null;
    protected Action m_OnClick2ndBtnFunc = null;
    protected Action m_OnClickCloseBtnFunc = null;
    /// <summary>
    /// Every Open increments this counter, so a click handler can tell whether its callback
    /// reopened the dialog with new content.
    /// </summary>
    protected int m_OpenCount = 0;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
        CSoundManager.Instance.PlaySound("snd_button_open1");
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    protected void OnClickCloseBtn()
    {
        // Example: the counter is 3 here and the callback calls Open, which raises it to 4. The
        // check below then fails, so the new content stays visible instead of being hidden.
        int openCount = m_OpenCount;
        if (m_OnClickCloseBtnFunc != null)
        {
            m_OnClickCloseBtnFunc();
        }

        if (m_OpenCount == openCount)
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick1stBtn()
    {
        int openCount = m_OpenCount;
        if (m_OnClick1stBtnFunc != null)
        {
            m_OnClick1stBtnFunc();
        }

        if (m_OpenCount == openCount)
        {
            gameObject.SetActive(false);
        }
        // The sound plays after the hide decision, so it plays whether or not the dialog stays
        // open.
        CSoundManager.Instance.PlaySound("snd_button_confirm");
    }

    void OnClick2ndBtn()
    {
        int openCount = m_OpenCount;
        if (m_OnClick2ndBtnFunc != null)
        {
            m_OnClick2ndBtnFunc();
        }

        if (m_OpenCount == openCount)
        {
            gameObject.SetActive(false);
        }
        CSoundManager.Instance.PlaySound("snd_button_cancel");
    }

    public void Open(string title, string desc, string btn1stStr, string btn2ndStr,
        Action onClick1stBtnFunc = null, Action onClick2ndBtnFunc = null, Action onClickCloseBtnFunc = null)
    {
        gameObject.SetActive(true);
        m_OpenCount++;

        m_OnClick1stBtnFunc = onClick1stBtnFunc;
        m_OnClick2ndBtnFunc = onClick2ndBtnFunc;
        m_OnClickCloseBtnFunc = onClickCloseBtnFunc;

        m_TitleLabel.text = title;
        m_DescLabel.text = desc;

        m_1stBtnLabel.text = btn1stStr;
        m_2ndBtnLabel.text = btn2ndStr;
    }

    public void OpenHubLogin(Action onClick1stBtnFunc = null, Action onClick2ndBtnFunc = null, Action onClickCloseBtnFunc = null)
    {
        // Defaults to this instance. If a package popup is active, that popup's own hub dialog is
        // used instead. Popups are checked in the order bonus, daily, monthly, one-year, and the
        // first active one wins.
        MsgBox2BtnBehaviour target = this;

        if(MenuMain.instance != null)
        {
            // 구매메세지
            if (MenuMain.instance.MsgBoxBonusPackage != null &&
                MenuMain.instance.MsgBoxBonusPackage.gameObject.activeSelf)
            {
                target = MenuMain.instance.MsgBoxBonusPackage.m_MsgBox2Btn_hub;
            }
            else if (MenuMain.instance.MsgBoxDailyPackage != null &&
                    MenuMain.instance.MsgBoxDailyPackage.gameObject.activeSelf)
            {
                target = MenuMain.instance.MsgBoxDailyPackage.m_MsgBox2Btn_hub;
            }
            else if (MenuMain.instance.MsgBoxMonthlyPackage != null &&
                    MenuMain.instance.MsgBoxMonthlyPackage.gameObject.activeSelf)
            {
                target = MenuMain.instance.MsgBoxMonthlyPackage.m_MsgBox2Btn_hub;
            }
            else if (MenuMain.instance.MsgBox1YearPackage != null &&
                    MenuMain.instance.MsgBox1YearPackage.gameObject.activeSelf)
            {
                target = MenuMain.instance.MsgBox1YearPackage.m_MsgBox2Btn_hub;
            }
        }

        target.Open(DBManager.Instance.GetText("ui_hub_select_contents_title"), DBManager.Instance.GetText("login_guest_purchase"), DBManager.Instance.GetText("ui_match_ui_continue")
                    , DBManager.Instance.GetText("login_galrarex_hub_title"), onClick1stBtnFunc, onClick2ndBtnFunc, onClickCloseBtnFunc);
    }

    public void AppBackButtonClick()
    {
        // Back is ignored while the close button's object is hidden. If m_CloseBtn is unassigned,
        // back always closes.
        if (m_CloseBtn != null && !m_CloseBtn.gameObject.activeSelf)
        {
            return;
        }

        OnClickCloseBtn();
    }
}
