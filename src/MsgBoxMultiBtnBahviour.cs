/*
 * Generic dialog with a title, a description and a row of buttons, each described by a BtnInfo
 * that holds label text, an optional click callback and whether clicking closes the dialog. Open
 * binds the i-th BtnInfo to the i-th button and wires each button through a UIButtonMessage to
 * OnClickBtn. OnClickBtn looks up the pressed button and runs its callback. If that button closes
 * the dialog, it then runs the shared close callback and hides the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// By default a button has no callback and closes the dialog.
/// </summary>
public class BtnInfo
{
    public BtnInfo(string text, System.Action onClickFunc = null, bool isCloseMsgBox = true)
    {
        Text = text;
        OnClickFunc = onClickFunc;
        IsCloseMsgBox = isCloseMsgBox;
    }

    public string Text { get; set; }

    public System.Action OnClickFunc { get; set; }

    public bool IsCloseMsgBox { get; set; }
}

public class MsgBoxMultiBtnBahviour : MonoBehaviour {

    public UILabel m_TitleLabel;
    public UILabel m_DescLabel;

    public List<UIButton> m_BtnList;
    public List<UILabel> m_BtnLabelList;

    private System.Action m_OnCloseFunc = null;

    Dictionary<GameObject, BtnInfo> m_BtnInfoDic = new Dictionary<GameObject, BtnInfo>();
    
    public void Open(string title, string desc, System.Action onCloseFunc, params BtnInfo[] btnInfoList)
    {
        gameObject.SetActive(true);

        // Clearing removes callbacks left from the previous Open, and stops Add from throwing on a
        // button that is already a key.
        m_BtnInfoDic.Clear();
        // Buttons without a matching non-null label are skipped. btnInfoList must have an entry
        // for every labelled button index, or indexing throws.
        for (int i = 0; i < m_BtnList.Count; i++)
        {
            if (m_BtnLabelList.Count > i && m_BtnLabelList[i] != null)
            {
                m_BtnLabelList[i].text = btnInfoList[i].Text;

                GameObject btnObj = m_BtnList[i].gameObject;
                m_BtnInfoDic.Add(btnObj, btnInfoList[i]);

                UIButtonMessage clickButtonMessage = btnObj.GetComponent<UIButtonMessage>();
                if (clickButtonMessage == null)
                {
                    clickButtonMessage = btnObj.AddComponent<UIButtonMessage>();
                }

                // UIButtonMessage passes the pressed button's GameObject to OnClickBtn, which uses
                // it as the lookup key.
                clickButtonMessage.target = gameObject;
                clickButtonMessage.functionName = "OnClickBtn";
            }
        }

        m_OnCloseFunc = onCloseFunc;
        m_TitleLabel.text = title;
        m_DescLabel.text = desc;
    }

    void OnClickBtn(GameObject btnObj)
    {
        BtnInfo btnInfo = null;
        // A button not bound by the last Open is ignored.
        m_BtnInfoDic.TryGetValue(btnObj, out btnInfo);

        if (btnInfo != null)
        {
            if (btnInfo.OnClickFunc != null)
            {
                // The button's own callback runs before the shared close callback.
                btnInfo.OnClickFunc();
            }

            if (btnInfo.IsCloseMsgBox)
            {
                if (m_OnCloseFunc != null)
                {
                    m_OnCloseFunc();
                }
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing if the dialog is already hidden. Passing false hides it without running the
    /// close callback.
    /// </summary>
    public void Close(bool bCallCloseFunc = true)
    {
        if (gameObject.activeSelf)
        {
            if (bCallCloseFunc && m_OnCloseFunc != null)
            {
                m_OnCloseFunc();
            }

            gameObject.SetActive(false);            
        }
    }
}
