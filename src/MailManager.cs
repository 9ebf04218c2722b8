/*
 * A singleton store of the player's mail, kept both as a dictionary by handle and as a list
 * ordered newest first. AddMail loads a batch, either replacing or appending, and recounts NEW
 * mail. UpdateMail applies seal changes from the server or deletes mail. Setting NewMailCount
 * notifies every registered MailUpdater.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class MailManager : Singleton<MailManager>
{
    private MailManager()
    { }

    private Dictionary<long, MailData> m_MailDic = new Dictionary<long, MailData>();
    public Dictionary<long, MailData> MailDic
    {
        get { return m_MailDic; }
    }

    private List<MailData> m_MailList = new List<MailData>();
    public List<MailData> MailList
    {
        get { return m_MailList; }
    }

    private int m_NewMailCount;
    /// <summary>
    /// Every set, even to an unchanged value, calls UpdateData on all updaters.
    /// </summary>
    public int NewMailCount
    {
        get
        {
            return m_NewMailCount;
        }
        set
        {
            m_NewMailCount = value;
            // data값이 바뀔때 백그라운드 처리등록된게 있으면 실행
            UpdateUpdater();
        }
    }

    private HashSet<MailUpdater> m_Updaters = new HashSet<MailUpdater>();
    /// <summary>
    /// Registering twice has no effect; a registered updater is called on every NewMailCount set
    /// until it is deregistered.
    /// </summary>
    public void RegisterUpdater(MailUpdater updater)
    {
        if (!m_Updaters.Contains(updater))
        {
            m_Updaters.Add(updater);
        }
    }

    public void DeregisterUpdater(MailUpdater updater)
    {
        if (m_Updaters.Contains(updater))
        {
            m_Updaters.Remove(updater);
        }
    }

    private void UpdateUpdater()
    {
        foreach (var updater in m_Updaters)
        {
            updater.UpdateData();
        }
    }

    /// <summary>
    /// A missing handle is a no-op, and only the first list entry with the handle is removed. The
    /// NEW count is not refreshed here.
    /// </summary>
    public void RemoveMail(long handle)
    {
        m_MailDic.Remove(handle);
        for (int i = 0; i < m_MailList.Count; ++i)
        {
            if (m_MailList[i].Handle == handle)
            {
                m_MailList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 메일 상태 업데이트 & 반환
    /// </summary>
    public void UpdateMail(BasicMailUpdate info)
    {
        // A seal value of 3 deletes the mail; any other value becomes the seal state of a known
        // mail, and unknown handles are ignored. Neither path recounts NEW mail.
        if(info.seal == 3)
        {
            RemoveMail(info.handle);
        }
        else
        {
            MailData mail = null;
            m_MailDic.TryGetValue(info.handle, out mail);
            if (mail != null)
            {
                mail.SealState = (eMailSealState)info.seal;
            }
        }
    }

    // 메일 추가
    public void AddMail(List<MailData> mails, bool bInit = true)
    {
        // With the default bInit of true, the batch replaces all stored mail; with false, it is
        // appended.
        if (bInit)
        {
            m_MailDic.Clear();
            m_MailList.Clear();
        }
            
        // 메일은 기본적으로 널널한 목록에서 긴급 메일은 순서를 건너 뛰어 날짜가 엉켜있기 때문에 정렬해 주는 과정을 거쳐야 한다.
        // 최신 메일에서 오래된 메일 순으로 정렬 진행
        mails.Sort(delegate (MailData x, MailData y)
        {
            // Comparing y to x sorts newest first; only the incoming batch is sorted, so an
            // appended batch is not merged into the existing order.
            return y.Date.CompareTo(x.Date);
        });
        
        // Dictionary.Add throws on a handle that is already stored, e.g. when an appended batch
        // repeats an existing mail.
        foreach (var mail in mails)
                m_MailDic.Add(mail.Key, mail);

        if (m_MailList.Count == 0)
        {
            // When the list is empty, the caller's list object itself becomes m_MailList, so later
            // changes through either reference affect both.
            m_MailList = mails;
        }
        else
        {
            m_MailList.AddRange(mails);
        }
        RefreshNewMailCount();
    }


    /// <summary>
    /// Counts the unopened (NEW) mails only.
    /// </summary>
    public void RefreshNewMailCount()
    {
        int newMailCount = 0;

        foreach (var mail in m_MailList)
            if (mail.SealState == eMailSealState.NEW)
                ++newMailCount;

        // Assigning through the property notifies the updaters.
        NewMailCount = newMailCount;
    }
}
