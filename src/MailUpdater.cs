/*
 * Shows the new-mail count from MailManager on a label and toggles a badge object. It registers
 * with MailManager while enabled, refreshes once on enable, and deregisters on disable.
 */
using System;
using UnityEngine;

/// <summary>
/// 우편 갱신기
/// </summary>
public class MailUpdater : MonoBehaviour
{
    public UILabel      m_NewCntLabel;
    public GameObject   m_NewObj;

    public bool         m_IsShowTotalCnt = false;
    
    void OnEnable()
    {
        MailManager.Instance.RegisterUpdater(this);
        UpdateData();
    }

    void OnDisable()
    {
        MailManager.Instance.DeregisterUpdater(this);
    }

    public virtual void UpdateData()
    {
        int newCnt = MailManager.Instance.NewMailCount;
        if(m_NewCntLabel != null)
        {
            if(m_IsShowTotalCnt == true)
            {
                // Total mode shows the new count in a color tag over the total list size, for
                // example "[FED83F]3[-]/12".
                m_NewCntLabel.text = string.Format("[FED83F]{0}[-]/{1}", newCnt, MailManager.Instance.MailList.Count);
            }
            else
            {
                m_NewCntLabel.text = newCnt.ToString();
            }
            
        }

        // The badge shows only when there is at least one new mail.
        if(m_NewObj != null) { m_NewObj.SetActive(newCnt > 0); }
    }
}
