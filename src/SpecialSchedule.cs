/*
 * Builds a seven-day calendar of special-content chapters and keeps it current. Awake runs a chain
 * of steps, and FixedUpdate runs it again about once a second of fixed time. UpdateTime derives
 * server time and the daily refresh hour. UpdateDataList filters the special chapter table into
 * one entry per schedule group. UpdateItems maps those entries onto pooled SpecialScheduleItem
 * rows under ParentGrid. Rows read NowServerTime, ValidSChapterDataList and the overlap predicates
 * back from this component, so the chain must run in this order. Every fixed step also lets the
 * rows copy the shared tween alpha.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpecialSchedule : MonoBehaviour
{
	const float c_fRefreshTick = 1.0f;
	public UIGrid ParentGrid;
	public UILabel LabelTime;
	public GameObject PrefabSpecialScheduleItem;
	public TweenAlpha StandardTwAlpha;

	/// <summary>
	/// Pooled rows, in grid order. UpdateItems only adds to this list, so it holds as many rows as
	/// the largest entry count seen, and surplus rows are just deactivated.
	/// </summary>
	public List<SpecialScheduleItem> SpecialScheduleItemList = new List<SpecialScheduleItem>();
	/// <summary>
	/// Every chapter that passes the server filter, including group members that get no row of
	/// their own. Rows search this list to pick per-day matches and next start times.
	/// </summary>
	public List<SChapter> ValidSChapterDataList = new List<SChapter>();
	/// <summary>
	/// One entry per schedule group that survives deduplication and the one-week window, sorted by
	/// chapter type. Entry i drives row i.
	/// </summary>
	List<SpecialScheduleData> ScheduleChapterDataList = new List<SpecialScheduleData>();
	public DateTime NowServerTime { get; set; }
	DateTime NowClientTime;
	DateTime RefreshTime;
	/// <summary>
	/// Accumulates fixedDeltaTime until it reaches c_fRefreshTick, then resets to zero, so the full
	/// refresh runs roughly once per second.
	/// </summary>
	float m_fLocalTick;

	void OnEnable()
	{
		// Paired with the removal in OnDisable, so the back button manager holds this screen only
		// while it is active.
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}
	
	void Awake()
    {
		UpdateTime();
		UpdateLabelTime();
		UpdateDataList();
		// false marks the first fill; FixedUpdate passes true on later refreshes.
		UpdateItems(false);
	}

    void FixedUpdate()
    {
        m_fLocalTick += Time.fixedDeltaTime;
        if (m_fLocalTick >= c_fRefreshTick)
        {
            m_fLocalTick = 0.0f;
			UpdateTime();
			UpdateLabelTime();
			UpdateDataList();
			UpdateItems(true);
        }
        // Runs on every fixed step, outside the tick gate, so in-progress rows follow the tween
        // smoothly.
        UpdateItemsAlpha();
    }

	void UpdateTime()
	{
		NowClientTime = DateTime.Now;
		// Server time is client time shifted by the offset that NetworkManager keeps.
		NowServerTime = NowClientTime.AddSeconds(NetworkManager.Instance.m_ServerTimeSpan.TotalSeconds);
		RefreshTime = new DateTime(NowServerTime.Year, NowServerTime.Month, NowServerTime.Day);

		// The refresh moment is server midnight moved back by the offset rounded to whole hours.
		// With an offset of 8.6 hours, RoundHour is 9 and RefreshTime lands at 15:00 of the
		// previous day, which is the hour shown in the label.
		double RoundHour = Math.Round(NetworkManager.Instance.m_ServerTimeSpan.TotalHours);
		RefreshTime = RefreshTime.AddHours(-(int)RoundHour);
	}
	
	void UpdateLabelTime()
	{
		LabelTime.text = string.Format(DBManager.Instance.GetText("ui_calendar_renewal_time"), RefreshTime.Hour, RefreshTime.Minute);
	}

	void UpdateDataList()
	{
		// Both lists are rebuilt from scratch on each tick, so no entries carry over between
		// refreshes.
		ScheduleChapterDataList.Clear();
		ValidSChapterDataList.Clear();
		Dictionary<int, Chapter> Chapter_Dic = DBManager.Instance.GetChapterDic(eCONTENT.SPECIAL);
		foreach (Chapter ChapterData in Chapter_Dic.Values)
		{
			SChapter SChapterData = ChapterData as SChapter;
			if (false == ValidSChapter(SChapterData))
				continue;

			// Added before the duplicate check, so later members of a group stay visible to the
			// rows even though they get no row of their own.
			ValidSChapterDataList.Add(SChapterData);

			// The first chapter of each group, in dictionary order, claims the row.
			if (IsHaveSChapter(SChapterData))
				continue;
			
			// 시작일, 종료일이 지정되어 있지 않을 경우, DateTime.MinValue, DateTime.MaxValue 지정으로 항상 출력.
			string StartDay;
			DateTime StartTime = DateTime.MinValue;
			string EndDay;
			DateTime EndTime = DateTime.MaxValue;

			// Dates apply only when both day fields are set. If just one is set, the chapter keeps
			// the open MinValue to MaxValue range.
			if (0 != SChapterData.chapter_start_day && 0 != SChapterData.chapter_end_day)
			{
				StartDay = SChapterData.chapter_start_day.ToString();
				EndDay = SChapterData.chapter_end_day.ToString();

				StartTime = Util.GetDateTime(StartDay, SChapterData.chapter_start_time);
				EndTime = Util.GetDateTime(EndDay, SChapterData.chapter_end_time);
			}
			
			TimeSpan RemainStartTime = StartTime - NowServerTime;
			TimeSpan RemainEndTime = EndTime - NowServerTime;
			// Chapters that start more than six days out are dropped. An open range has a negative
			// start gap, so it is never dropped here.
			if (RemainStartTime.TotalDays > 6 && RemainEndTime.TotalDays > 6)
			{
				// 다음주 부터 적용됨
				continue;
			}
			if (RemainStartTime.TotalDays < 0 && RemainEndTime.TotalDays < 0)
			{
				// 이번주 기준으로 이전에 시작해서 이전에 끝남
				continue;
			}

			SpecialScheduleData ScheduleChapterData = new SpecialScheduleData();
			ScheduleChapterData.StartTime = StartTime;
			ScheduleChapterData.EndTime = EndTime;
			ScheduleChapterData.SChapterData = SChapterData;
			ScheduleChapterDataList.Add(ScheduleChapterData);
		}

		// 데이터 정렬
		ScheduleChapterDataList.Sort(SortScheduleChapterDataList);
	}

	/// <summary>
	/// Rejects chapters tagged for the other region: a Korea server drops GLOBAL ones and a global
	/// server drops KOREA ones. Any other tag passes, and so does every chapter when neither server
	/// flag is set.
	/// </summary>
	bool ValidSChapter(SChapter SChapterData)
	{
		// 서버에 맞는지 체크
		eSCHEDULE_SERVER eServer = (eSCHEDULE_SERVER)SChapterData.chapter_language;
		if (Singleton<OptionManager>.Instance.IsKoreaServer)
		{
			if (eSCHEDULE_SERVER.GLOBAL == eServer)
			{
				return false;
			}
		}
		if (Singleton<OptionManager>.Instance.IsGlobalServer)
		{
			if (eSCHEDULE_SERVER.KOREA == eServer)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Decides whether the chapter's group already has an entry. RIVAL, BOSS and EVENT chapters
	/// with no repeat value count as new, so each gets its own row. Otherwise a repeat chapter
	/// matches an entry with the same repeat value, whatever its type, and a non-repeat chapter
	/// matches any entry of the same type.
	/// </summary>
	bool IsHaveSChapter(SChapter SChapterData)
	{
		eSCHEDULE ScheduleType = (eSCHEDULE)SChapterData.chapter_List_num;
		switch (ScheduleType)
		{
			case eSCHEDULE.RIVAL:
			case eSCHEDULE.BOSS:
			case eSCHEDULE.EVENT:
				if (0 == SChapterData.chapter_repeat)
				{
					// 최종 데이터에서 이 타입은 반드시 중첩(요일)데이터여야 한다.
					return false;
				}
				break;
		}

		foreach (SpecialScheduleData ScheduleChapterData in ScheduleChapterDataList)
		{
			if (IsOverLapRepeat(SChapterData))
			{
				if (SChapterData.chapter_repeat == ScheduleChapterData.SChapterData.chapter_repeat)
				{
					return true;
				}
			}
			else
			{
				if (ScheduleChapterData.SChapterData.chapter_List_num == (int)ScheduleType)
				{
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Chooses the row layout. PENGUIN, DAYOFWEEK and SPECIALMATERIAL types, and any chapter with a
    /// nonzero repeat, use the per-day match lookup of SetOverLapSpecialScheduleItem.
    /// </summary>
    public bool IsOverLapSChapter(SChapter SChapterData)
    {
        // 펭귄
        eSCHEDULE ScheduleType = (eSCHEDULE)SChapterData.chapter_List_num;
        switch (ScheduleType)
        {
            case eSCHEDULE.PENGUIN:
            case eSCHEDULE.DAYOFWEEK:
            case eSCHEDULE.SPECIALMATERIAL:
                return true;
        }

		// 동시기 데이터
        if (0 != SChapterData.chapter_repeat)
            return true;

        return false;
    }

    /// <summary>
    /// Orders entries by chapter_List_num, ascending; entries of equal type compare as 0.
    /// </summary>
    int SortScheduleChapterDataList(SpecialScheduleData A, SpecialScheduleData B)
	{
		if (A.SChapterData.chapter_List_num < B.SChapterData.chapter_List_num)
			return -1;
		else if (A.SChapterData.chapter_List_num > B.SChapterData.chapter_List_num)
			return 1;
		return 0;
	}

	void UpdateItems(bool bRealTime)
	{
		// 아이템 추가
		int CreateCount = ScheduleChapterDataList.Count - SpecialScheduleItemList.Count;
		for (int i = 0; i < CreateCount; ++i)
		{
			GameObject SpecialScheduleItemObject = NGUITools.AddChild(ParentGrid.gameObject, PrefabSpecialScheduleItem);
			SpecialScheduleItem SpecialScheduleItem = SpecialScheduleItemObject.GetComponent<SpecialScheduleItem>();
			SpecialScheduleItemList.Add(SpecialScheduleItem);
		}
		ParentGrid.Reposition();

        // 리셋
        foreach (Transform child in ParentGrid.transform)
		{
			// Hides every grid child first, so only rows that have an entry are reactivated below.
			child.gameObject.SetActive(false);
		}
		
		// 아이템 갱신
		for (int i = 0; i < SpecialScheduleItemList.Count; ++i)
		{
			// Rows beyond the entry count stay hidden.
			if (ScheduleChapterDataList.Count <= i)
				continue;

			SpecialScheduleItem SpecialScheduleItem = SpecialScheduleItemList[i];
			SpecialScheduleData ScheduleChapterData = ScheduleChapterDataList[i];
			SpecialScheduleItem.gameObject.SetActive(true);

            if (IsOverLapSChapter(ScheduleChapterData.SChapterData))
                SpecialScheduleItem.SetOverLapSpecialScheduleItem(this, ScheduleChapterData, bRealTime);
            else
                SpecialScheduleItem.SetSpecialScheduleItem(this, ScheduleChapterData, bRealTime);
		}
	}

	void UpdateItemsAlpha()
	{
		foreach(SpecialScheduleItem SpecialScheduleItem in SpecialScheduleItemList)
		{
			SpecialScheduleItem.UpdateItemsAlpha();
		}
	}

	public bool IsOverLapRepeat(SChapter SChapterData)
	{
		return (0 != SChapterData.chapter_repeat);
	}

	/// <summary>
	/// Unloads this schedule's sub scene.
	/// </summary>
	void AppBackButtonClick()
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.SPECIAL_SCHEDULE, true);
	}
}

/// <summary>
/// Pairs a chapter with the start and end resolved in UpdateDataList. MinValue and MaxValue mean
/// there is no date limit.
/// </summary>
public class SpecialScheduleData
{
	public DateTime StartTime { get; set; }
	public DateTime EndTime { get; set; }
	public SChapter SChapterData { get; set; }
}
