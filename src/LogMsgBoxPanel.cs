/*
 * An on-screen log box whose label collects lines, with buttons to clear, close and reopen it.
 * Reopening resets the scroll position after a short wait.
 */
using UnityEngine;
using System.Collections;

public class LogMsgBoxPanel : MonoBehaviour 
{
    public GameObject    m_LogMsgBoxObj;
    public GameObject    m_OpenBtnObj;
    public UIDraggablePanel m_ScrollPanel;
    public GameObject    m_ContentObj;
    public UILabel          m_Label;

    public void AddLog(string logStr, bool bClearPrevLogs = false)
    {
        if(bClearPrevLogs == true)
        {
            m_Label.text = logStr;
        }
        else
        {
            // The first line goes in as is; later lines are joined with a newline.
            m_Label.text += string.IsNullOrEmpty(m_Label.text) ? logStr : string.Format("\n{0}", logStr);
        }
    }

    void OnClickClearBtn()
    {
        AddLog(string.Empty, true);
    }

    void OnClickCloseBtn()
    {
        m_LogMsgBoxObj.SetActive( false );
        m_OpenBtnObj.SetActive( true );
    }

    void OnClickOpenBtn()
    {
        m_LogMsgBoxObj.SetActive( true );
        m_OpenBtnObj.SetActive( false );

        StartCoroutine( ResetScrollRoutine() );
    }

    IEnumerator ResetScrollRoutine()
    {
        // Waits two fixed updates after activation before the collider is rebuilt. The drag amount
        // is then set to (0, 1), first without and then with scrollbar updating.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        NGUITools.AddWidgetCollider( m_ContentObj );
        m_ScrollPanel.SetDragAmount(0f, 1.0f, false);
        m_ScrollPanel.SetDragAmount(0f, 1.0f, true);
    }
}
