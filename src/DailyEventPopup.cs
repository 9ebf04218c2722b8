/*
 * Shows the daily login reward popup. On enable it reads the player's login table type and day,
 * stores in PlayerPrefs that this day was shown, and fills 28 DailyEventItem cells. The today cell
 * is the one whose record equals today's record. IsValidShowDailyEvent compares against that
 * stored value to decide whether the login flow should show the popup again. EnableByButtonClick
 * clears the today highlights and hides the bottom bar, and closing invokes ActClosePopup.
 */
using System;
using UnityEngine;

public class DailyEventPopup : MonoBehaviour
{
    private const int  c_nOneMinuteSeconds = 60;
    private const int c_nOneHourSeconds = 3600;
    private const int c_nOneDaySeconds = 86400;
    private const string c_strSaveDay = "DailyEvent{0}";
    private const int c_nSaveYear = 1000;
    private const int c_nSaveMonth = 50;
    private const int c_MaxEventCount = 28;

    public Transform m_ParentBox;
    public Transform m_ParentBottom;
    public Transform m_ParentList;
    public Transform m_ParentFull;

    public UILabel LabelInfo;
    public UILabel LabelRemainTime;
    public UISlider SliderTime;

    private int m_nDay;
    private int m_nType;
    private Dailyevent m_DailyEventData;

	public System.Action ActClosePopup { get; set; }

    /// <summary>
    /// The PlayerPrefs key is per user handle, so handle 123 gives "DailyEvent123".
    /// </summary>
    public string SaveUserDaily
    {
		get { return string.Format(c_strSaveDay, SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle); }

    }

    void OnEnable()
    {
		AppBackButtonManager.Instance.AddObject( this );

        m_nType = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLoginXml;
        // DailyLogin counts from 1, while m_nDay is the zero-based index into the event table.
        m_nDay = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLogin - 1;
        m_DailyEventData = DBManager.Instance.GetDailyEvent(m_nType, m_nDay);
        
        SetStaticText();
        SaveDailyEvent();

        for (int i = 0; i < c_MaxEventCount; i++)
        {
            Dailyevent DailyEventData = DBManager.Instance.GetDailyEvent(m_nType, i);
            // Today's cell is the one whose lookup result compares equal to the record fetched for
            // m_nDay.
            bool bToday = (DailyEventData == m_DailyEventData) ? true : false;
            m_ParentList.Find(String.Format("DailyEventItem{0}", i)).GetComponent<DailyEventItem>().SetEventItem(m_nDay, DailyEventData, bToday);
        }

        // From m_nDay 28 (DailyLogin 29 or more) the full overlay is shown, and SetStaticText
        // switches to its own text.
        bool bIsFull = (m_nDay >= c_MaxEventCount);
        m_ParentFull.gameObject.SetActive(bIsFull);
        m_ParentBottom.gameObject.SetActive(true);

        TweenPosition twBottom = m_ParentBottom.GetComponent<TweenPosition>();
        twBottom.Play(true);
        twBottom.Reset();
    }

	void OnDisable()
    {
		AppBackButtonManager.Instance.RemoveObject( this );
    }

    private void SetStaticText()
    {
        LabelInfo.text = String.Format(DBManager.Instance.GetText("dailyevent_reward0"), m_nDay + 1);

        if (m_nDay >= c_MaxEventCount)
        {
            LabelInfo.text = DBManager.Instance.GetText("dailyevent_reward_29");
        }
    }

    /// <summary>
    /// Returns false during the tutorial or when QuietDailyLogin is nonzero. From login, it returns
    /// true only when the stored day name differs from the current one, so the popup appears once
    /// per login day. Otherwise it returns true.
    /// </summary>
    public bool IsValidShowDailyEvent(bool byLogin)
    {
        if (TutorialManager.CreateInstance)     // 튜토리얼 초보자 강습 것에 데일리 LOGIN 이 끼지 못하게
            return false;

        if(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.QuietDailyLogin != 0)
            return false;

        if (byLogin)
        {
            string DayName = "DailyEventDay_" + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLogin;
            if (PlayerPrefs.GetString(SaveUserDaily) != DayName)
            {
                return true;
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The stored string must match the one built in IsValidShowDailyEvent exactly, or the popup
    /// would reappear on the same day.
    /// </summary>
    private void SaveDailyEvent()
    {
        string DayName = "DailyEventDay_" + SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLogin;
        PlayerPrefs.SetString(SaveUserDaily, DayName);
    }

    public void EnableByButtonClick()
    {
        for (int i = 0; i < c_MaxEventCount; i++)
        {
            Dailyevent DailyEventData = DBManager.Instance.GetDailyEvent(m_nType, i);
            m_ParentList.Find(String.Format("DailyEventItem{0}", i)).GetComponent<DailyEventItem>().EnableByButtonClick();
        }
        m_ParentBottom.gameObject.SetActive(false);
    }

    void CloseBtnClick()
    {
		// Hides the popup before running the close callback.
		gameObject.SetActive( false );

		if ( ActClosePopup != null )
			ActClosePopup();
    }
	public void AppBackButtonClick()
	{		
		CloseBtnClick();
	}
}
