/*
 * Draws one calendar row for a schedule entry: a large cell for today with card art, a type label
 * and remaining-time text, plus thumbnail cells for the next six days. SpecialSchedule calls one
 * of the two Set methods on every refresh. Both walk seven days from the parent's NowServerTime
 * and store each day's match id in arMatchs for the DayClick handlers. Match choice, in-progress
 * state and countdowns read the parent's ValidSChapterDataList, so the parent must be assigned
 * before any helper runs. A click loads the match info sub scene asynchronously and holds the ids
 * in fields until the completion callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpecialScheduleItem : MonoBehaviour
{
	public UILabel LabelType;
	public UILabel LabelRemain_E;
	public UILabel LabelRemain_D;
	public UITexture TexCard;
	/// <summary>
	/// Day cells, with index 0 for today. Each cell needs SprThumbnail and ParentEvent children.
	/// </summary>
	public Transform[] arDays = new Transform[7];

	SpecialSchedule m_ParentSpecialSchedule;
	SpecialScheduleData m_ScheduleData;
	/// <summary>
	/// Match id for each day cell, indexed like arDays, and read by the DayClick handlers.
	/// </summary>
	int[] arMatchs = new int[7];
	/// <summary>
	/// Whether today's cell is in progress. Set in SetDday and read by UpdateItemsAlpha.
	/// </summary>
	bool m_bIngChapter;
	/// <summary>
	/// Ids kept between LoadMainMatchInfo and its completion callback.
	/// </summary>
	int m_LoadChapterId;
	int m_LoadMatchId;

	/// <summary>
	/// Non-overlap layout: every day shows the same match, the chapter's last nonzero entry. Days 1
	/// to 6 are shown only when IsValidDate passes, but SetDay still fills the hidden cells.
	/// </summary>
	public void SetSpecialScheduleItem(SpecialSchedule specialSchedule, SpecialScheduleData scheduleData, bool bRealTime)
	{
		m_ScheduleData = scheduleData;
		m_ParentSpecialSchedule = specialSchedule;
		for (int i = 0; i < 7; i++)
		{
			DateTime CheckTime = m_ParentSpecialSchedule.NowServerTime.AddDays(i);
			int ScheduleMatchId = GetScheduleMatchId(scheduleData);
			EventDate EventDateInfo = PlayerAssetManager.Instance.GetEventDateInfo((eSCHEDULE)scheduleData.SChapterData.chapter_List_num);
		    if (i == 0)
		        SetDday(CheckTime, m_ScheduleData, i, ScheduleMatchId, bRealTime, EventDateInfo);
		    else
		    {
		        bool bValidDay = IsValidDate(scheduleData, CheckTime);
		        if (true == bValidDay)
		            arDays[i].gameObject.SetActive(true);
		        else
		            arDays[i].gameObject.SetActive(false);
                SetDay(CheckTime, i, ScheduleMatchId, EventDateInfo);
		    }
        }
	}

	/// <summary>
	/// Overlap layout: each day looks up its own match among the group's chapters. Days 1 to 6 need
	/// both a valid date and a nonzero match to be shown.
	/// </summary>
	public void SetOverLapSpecialScheduleItem(SpecialSchedule specialSchedule, SpecialScheduleData scheduleData, bool bRealTime)
	{
		m_ScheduleData = scheduleData;
		m_ParentSpecialSchedule = specialSchedule;
		for (int i = 0; i < 7; i++)
		{
			DateTime CheckTime = m_ParentSpecialSchedule.NowServerTime.AddDays(i);
			int ScheduleMatchId = GetOverLapScheduleMatchId(scheduleData, CheckTime, i);
			EventDate EventDateInfo = PlayerAssetManager.Instance.GetEventDateInfo((eSCHEDULE)scheduleData.SChapterData.chapter_List_num);
            if (i == 0)
                SetDday(CheckTime, m_ScheduleData, i, ScheduleMatchId, bRealTime, EventDateInfo);
            else
		    {
		        bool bValidDay = IsValidDate(scheduleData, CheckTime);
		        if (true == bValidDay && 0 != ScheduleMatchId)
		            arDays[i].gameObject.SetActive(true);
		        else
		            arDays[i].gameObject.SetActive(false);
                SetDay(CheckTime, i, ScheduleMatchId, EventDateInfo);
		    }
        }
	}

	/// <summary>
	/// True when CheckTime lies strictly inside the entry's range and the weekday test passes.
	/// Overlap chapters skip the weekday test. Other chapters need the check day's bit in
	/// chapter_day: a mask with the MON and WED bits passes a Wednesday but not a Thursday.
	/// </summary>
	bool IsValidDate(SpecialScheduleData scheduleData, DateTime CheckTime)
	{
		TimeSpan RemainStartTime = CheckTime - scheduleData.StartTime;
		TimeSpan RemainEndTime = scheduleData.EndTime - CheckTime;
		if (0 < RemainStartTime.TotalSeconds && 0 < RemainEndTime.TotalSeconds)
		{
			if (m_ParentSpecialSchedule.IsOverLapSChapter(scheduleData.SChapterData))
			{
				// 중첩 요일 무시
				return true;
			}

			eDAY SchedulDay = (eDAY)scheduleData.SChapterData.chapter_day;
			eDAY CheckDay = GetDayOfWeek(CheckTime.DayOfWeek);
			if ((SchedulDay & CheckDay) == CheckDay)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Both bounds are exclusive, so a check time equal to the start or the end gives false.
	/// </summary>
	public static bool IsValidDate(DateTime StartTime, DateTime EndTime, DateTime CheckTime)
	{
		TimeSpan RemainStartTime = CheckTime - StartTime;
		TimeSpan RemainEndTime = EndTime - CheckTime;
		if (0 < RemainStartTime.TotalSeconds && 0 < RemainEndTime.TotalSeconds)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Fills today's cell. The remaining-time text goes into both an E and a D label, and only one
	/// is active: E while in progress, D otherwise. The event marker shows when the player's event
	/// date range for this type contains CheckTime; with no event info it stays hidden.
	/// </summary>
	void SetDday(DateTime CheckTime, SpecialScheduleData scheduleData, int nDay, int MatchId, bool bRealTime, EventDate EventDateInfo)
	{
		// 출력에 사용할 데이터 검색
		Match MatchData = DBManager.Instance.GetGameMatch(MatchId);
		Character CharData = DBManager.Instance.GetCharacter(MatchData.match_player_ace);

		// 클릭데이터 세팅
		arMatchs[nDay] = MatchId;
		
		// 챕터 종류 설정
		LabelType.text = DBManager.Instance.GetText(string.Format("ui_calendar_{0}", scheduleData.SChapterData.chapter_List_num));

		// 남은 시간 형태
		m_bIngChapter = IsingChapter(MatchId, scheduleData, CheckTime);
		LabelRemain_E.text = GetRemainText(scheduleData, m_bIngChapter, (eSCHEDULE)scheduleData.SChapterData.chapter_List_num);
		LabelRemain_D.text = LabelRemain_E.text;
		LabelRemain_E.gameObject.SetActive(m_bIngChapter);
		LabelRemain_D.gameObject.SetActive(!m_bIngChapter);

		// 텍스쳐 설정
		string ResName = Singleton<ResourceManager>.Instance.GetCardImageCOName(CharData);
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, ResName, typeof(UITexture), eASSETSHADER.NONE);

		bool bValidDate = false;
		if (null != EventDateInfo)
		{
			bValidDate = IsValidDate(EventDateInfo.StartTime, EventDateInfo.EndTime, CheckTime);
		}
		arDays[nDay].Find("ParentEvent").gameObject.SetActive(bValidDate);
	}

	/// <summary>
	/// Fills a future day's cell. arMatchs is assigned first, and LoadMainMatchInfo ignores ids
	/// that have no match. An unknown match or character returns early, which leaves the thumbnail
	/// and event marker as the previous refresh set them.
	/// </summary>
	void SetDay(DateTime CheckTime, int nDay, int MatchId, EventDate EventDateInfo)
	{
		// Match 설정
		arMatchs[nDay] = MatchId;

		// 검색
		Match MatchData = DBManager.Instance.GetGameMatch(MatchId);
		if (null == MatchData)
			return;
		Character CharData = DBManager.Instance.GetCharacter(MatchData.match_player_ace);
		if (null == CharData)
			return;
		
		// 캐릭터 에이스 설정
		UISprite SprThumbnail = arDays[nDay].Find("SprThumbnail").GetComponent<UISprite>();
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumbnail, CharData, 0, false, null);

		bool bValidDate = false;
		if (null != EventDateInfo)
		{
			bValidDate = IsValidDate(EventDateInfo.StartTime, EventDateInfo.EndTime, CheckTime);
		}
		arDays[nDay].Find("ParentEvent").gameObject.SetActive(bValidDate);
	}

	/// <summary>
	/// Scans matchs from the end and returns the last nonzero id. For {101, 102, 0} it gives 102,
	/// and it gives 0 when all entries are zero.
	/// </summary>
	int GetScheduleMatchId(SpecialScheduleData scheduleData)
	{
		for (int i = scheduleData.SChapterData.matchs.Length - 1; 0 <= i; i--)
		{
			if (0 != scheduleData.SChapterData.matchs[i])
			{
				return scheduleData.SChapterData.matchs[i];
			}
		}
		return 0;
	}

	/// <summary>
	/// Takes the first chapter, in ValidSChapterDataList order, that is in the entry's group and
	/// has the check day's bit, and returns that chapter's last nonzero match. The group means the
	/// same repeat value for repeat chapters and the same type otherwise. If no chapter qualifies,
	/// today falls back to the entry's own last match so its cell is filled, and later days get 0,
	/// which hides them.
	/// </summary>
	int GetOverLapScheduleMatchId(SpecialScheduleData scheduleData, DateTime CheckTime, int index)
	{
		// 특이종류가 없는 일반 요일형 일정표.
		eDAY CheckDay = GetDayOfWeek(CheckTime.DayOfWeek);
		foreach (SChapter ValidSChapter in m_ParentSpecialSchedule.ValidSChapterDataList)
		{
			if (m_ParentSpecialSchedule.IsOverLapRepeat(scheduleData.SChapterData))
			{
				if (scheduleData.SChapterData.chapter_repeat == ValidSChapter.chapter_repeat)	// 중첩일정
				{
					eDAY SchedulDay = (eDAY)ValidSChapter.chapter_day;
					if ((CheckDay & SchedulDay) == CheckDay)
					{
						for (int i = ValidSChapter.matchs.Length - 1; 0 <= i; i--)
						{
							if (0 != ValidSChapter.matchs[i])
							{
								return ValidSChapter.matchs[i];
							}
						}
					}
				}
			}
			else
			{
				// 종류가 같은거
				if (scheduleData.SChapterData.chapter_List_num == ValidSChapter.chapter_List_num)
				{
					eDAY SchedulDay = (eDAY)ValidSChapter.chapter_day;
					if ((CheckDay & SchedulDay) == CheckDay)
					{
						for (int i = ValidSChapter.matchs.Length - 1; 0 <= i; i--)
						{
							if (0 != ValidSChapter.matchs[i])
							{
								return ValidSChapter.matchs[i];
							}
						}
					}
				}
			}
		}

		// 현재일의 경우, 요일체크에서 걸리지 않을 경우.. 출력되어 있던걸 출력하게끔
		if (0 == index)
		{
			for (int i = scheduleData.SChapterData.matchs.Length - 1; 0 <= i; i--)
			{
				if (0 != scheduleData.SChapterData.matchs[i])
				{
					return scheduleData.SChapterData.matchs[i];
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Decides the in-progress state. For repeat chapters, it counts any chapter with the same
	/// type, repeat value and weekday mask whose dates, weekday and hour window contain CheckTime.
	/// Otherwise it looks up the chapter through the match's chapter_id and checks only that
	/// chapter's dates and weekday, with no hour window.
	/// </summary>
	bool IsingChapter(int MatchId, SpecialScheduleData scheduleData, DateTime CheckTime)
	{
		Match MatchData = DBManager.Instance.GetGameMatch(MatchId);
		if (null == MatchData)
			return false;
		if (0 != scheduleData.SChapterData.chapter_repeat)
		{
			List<SChapter> RepeatSChapterList = new List<SChapter>();
			SetRepeatChapterList(scheduleData.SChapterData, ref RepeatSChapterList);
			foreach (SChapter RepeatSChaepter in RepeatSChapterList)
			{
				// 시작일 값 없으면 MinValue
				DateTime StartTime = (0 != RepeatSChaepter.chapter_start_day)
										? Util.GetDateTime(RepeatSChaepter.chapter_start_day.ToString(), RepeatSChaepter.chapter_start_time)
										: DateTime.MinValue;
				// 종료일 값 없으면 MaxValue
				DateTime EndTime = (0 != RepeatSChaepter.chapter_end_day)
										? Util.GetDateTime(RepeatSChaepter.chapter_end_day.ToString(), RepeatSChaepter.chapter_end_time)
										: DateTime.MaxValue;

				TimeSpan RemainStartTime = CheckTime - StartTime;
				TimeSpan RemainEndTime = EndTime - CheckTime;
				// The date range and weekday bit are checked, then the hour of day; a span that wraps
				// past midnight, such as 22 to 2, never matches.
				eDAY RepeatCheckDay = GetDayOfWeek(CheckTime.DayOfWeek);
				if (0 < RemainStartTime.TotalSeconds && 0 < RemainEndTime.TotalSeconds
					&& ((eDAY)RepeatSChaepter.chapter_day & RepeatCheckDay) == RepeatCheckDay
					&& CheckTime.Hour >= StartTime.Hour && CheckTime.Hour < EndTime.Hour)
					return true;
			}
		}
		else
		{
			SMatch SMatchData = MatchData as SMatch;
			SChapter SChapterData = DBManager.Instance.GetGameChapter(SMatchData.chapter_id, eCONTENT.SPECIAL) as SChapter;

			// 시작일 값 없으면 MinValue
			DateTime StartTime = (0 != SChapterData.chapter_start_day)
										? Util.GetDateTime(SChapterData.chapter_start_day.ToString(), SChapterData.chapter_start_time)
										: DateTime.MinValue;
			// 종료일 값 없으면 MaxValue								
			DateTime EndTime = (0 != SChapterData.chapter_end_day)
				                        ? Util.GetDateTime(SChapterData.chapter_end_day.ToString(), SChapterData.chapter_end_time)
										: DateTime.MaxValue;

			TimeSpan RemainStartTime = CheckTime - StartTime;
			TimeSpan RemainEndTime = EndTime - CheckTime;
			if (0 < RemainStartTime.TotalSeconds && 0 < RemainEndTime.TotalSeconds)
			{
				eDAY SchedulDay = (eDAY)SChapterData.chapter_day;
				eDAY CheckDay = GetDayOfWeek(CheckTime.DayOfWeek);
				if ((SchedulDay & CheckDay) == CheckDay)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Picks the countdown text. In progress, DAYOFWEEK counts to the next server midnight (21:30
	/// gives 2h 30m), RIVAL and BOSS count to the entry's EndTime, and other types show a fixed
	/// appearing-now text. Not in progress, repeat and undated chapters count to the next start
	/// that GetFindNextChapter finds, or show empty text when there is none. Dated chapters count
	/// to StartTime.
	/// </summary>
	string GetRemainText(SpecialScheduleData scheduleData, bool ingChapter, eSCHEDULE eSchedule)
	{
		// 오늘 챕터는 오늘 다 해야..
		if (ingChapter)
		{
			if (eSCHEDULE.DAYOFWEEK == eSchedule)
			{
				// 다음 자정까지
				DateTime RefreshTime = new DateTime(m_ParentSpecialSchedule.NowServerTime.Year, m_ParentSpecialSchedule.NowServerTime.Month, m_ParentSpecialSchedule.NowServerTime.Day).AddDays(1);
				return GetRemainTimeText(RefreshTime - m_ParentSpecialSchedule.NowServerTime, ingChapter);
			}
			else if (eSCHEDULE.RIVAL == eSchedule || eSCHEDULE.BOSS == eSchedule)
			{
				return GetRemainTimeText(scheduleData.EndTime - m_ParentSpecialSchedule.NowServerTime, ingChapter);
			}

			// 종료 시점이 중요하지 않은 데이터..다 해도 그만 안해도 그만.
			// 하지만, 등장이라는 단어를 써서 다해야 한다는 뉘앙스를 풍김
			return DBManager.Instance.GetText("ui_calendar_appearance_now");
		}
		else
		{
			if (0 != scheduleData.SChapterData.chapter_repeat || (0 == scheduleData.SChapterData.chapter_start_day && 0 == scheduleData.SChapterData.chapter_end_day))
			{
				// 다가오는 챕터를 찾자.
				DateTime RetStartTime = DateTime.MinValue;
				SChapter FindNextChapterData = GetFindNextChapter(scheduleData, m_ParentSpecialSchedule.NowServerTime, out RetStartTime);
				if (null == FindNextChapterData)
				{
					return string.Empty;
				}

				// 시작일 기준이 찾음 챕터 데이터로 가져와져야 함.
				return GetRemainTimeText(RetStartTime - m_ParentSpecialSchedule.NowServerTime, ingChapter);
			}
			else
			{
				return GetRemainTimeText(scheduleData.StartTime - m_ParentSpecialSchedule.NowServerTime, ingChapter);
			}
		}
	}

	/// <summary>
	/// Walks today and the next six days. For each day it checks the valid chapters of the same
	/// type that have that weekday bit, provided the entry's own range passes IsValidDate. A
	/// chapter's start is that day's midnight plus chapter_start_time hours, where 24 means the
	/// next midnight. The first start strictly after ServerTime wins, so at 10:00 a start time of
	/// 12 today beats any later day. With no hit, the out value is MinValue and the method returns
	/// null.
	/// </summary>
	SChapter GetFindNextChapter(SpecialScheduleData scheduleData, DateTime ServerTime, out DateTime retStartTime)
	{
		// 오늘부터 오늘포함 7일 체크
		for(int i =0; i < 7; ++i)
		{
			DateTime CheckTime = ServerTime.AddDays(i);
			eDAY CheckDay = GetDayOfWeek(CheckTime.DayOfWeek);
			foreach (SChapter ValidSChapter in m_ParentSpecialSchedule.ValidSChapterDataList)
			{
				// 찾은 타입만 검색
				if (scheduleData.SChapterData.chapter_List_num != ValidSChapter.chapter_List_num)
					continue;
				
				// 요일별 다른 챕터는 찾은 요일에 체크되어 있지 않으면, Continue
				if ((CheckDay & (eDAY)ValidSChapter.chapter_day) != CheckDay)
				    continue;

				if (IsValidDate(scheduleData, CheckTime))
				{
					DateTime ChapterStartTime = new DateTime(CheckTime.Year, CheckTime.Month, CheckTime.Day);
					if (24 == ValidSChapter.chapter_start_time)
						ChapterStartTime = ChapterStartTime.AddDays(1);
					else
						ChapterStartTime = ChapterStartTime.AddHours(ValidSChapter.chapter_start_time);

					// 다가올 시간 체크
					TimeSpan RemainStartTime = ChapterStartTime - ServerTime;
					if (0 < RemainStartTime.TotalSeconds)
					{
						retStartTime = ChapterStartTime;
						return ValidSChapter;
					}
				}
			}
		}
		retStartTime = DateTime.MinValue;
		return null;
	}

	/// <summary>
	/// Negative spans give empty text. Days, Hours and Minutes are truncated components, so 1 day 5
	/// hours shows only the day count, while 0 days 5 hours 12 minutes shows 5 and 12. In-progress
	/// rows use the remain texts, others use the appearance texts.
	/// </summary>
	string GetRemainTimeText(TimeSpan RemainTimeSpan, bool ingChapter)
	{
		if (0 > RemainTimeSpan.TotalSeconds)
		{
			return string.Empty;
		}

		int RemainDay = RemainTimeSpan.Days;
		int RemainHour = RemainTimeSpan.Hours;
		int RemainMinute = RemainTimeSpan.Minutes;
		
		if (0 < RemainDay)
		{
			if (ingChapter)
				return string.Format(DBManager.Instance.GetText("ui_calendar_remain_day"), RemainDay);
			return string.Format(DBManager.Instance.GetText("ui_calendar_appearance_day"), RemainDay);
		}
		else
		{
			if (ingChapter)
				return string.Format(DBManager.Instance.GetText("ui_calendar_remain_time"), RemainHour, RemainMinute);
			return string.Format(DBManager.Instance.GetText("ui_calendar_appearance_hour"), RemainHour, RemainMinute);
		}
	}

	/// <summary>
	/// Maps DayOfWeek to the single eDAY bit that is tested against chapter_day masks. NONE is
	/// returned only for values outside the seven days.
	/// </summary>
	eDAY GetDayOfWeek(DayOfWeek day)
	{
		switch (day)
		{
			case DayOfWeek.Monday:
				return eDAY.MON;
			case DayOfWeek.Tuesday:
				return eDAY.TUES;
			case DayOfWeek.Wednesday:
				return eDAY.WED;
			case DayOfWeek.Thursday:
				return eDAY.THURS;
			case DayOfWeek.Friday:
				return eDAY.FRI;
			case DayOfWeek.Saturday:
				return eDAY.SAT;
			case DayOfWeek.Sunday:
				return eDAY.SUN;
			default:
				return eDAY.NONE;
		}
	}
    
	bool IsOverLapRepeat(SChapter SChapterData)
	{
		return (0 != SChapterData.chapter_repeat);
	}

	/// <summary>
	/// The parent calls this on every fixed step. Only in-progress rows copy the shared tween alpha
	/// onto the card and the E label; other rows keep their current alpha.
	/// </summary>
	public void UpdateItemsAlpha()
	{
		if (m_bIngChapter)
		{
			TexCard.alpha = m_ParentSpecialSchedule.StandardTwAlpha.alpha;
			LabelRemain_E.alpha = m_ParentSpecialSchedule.StandardTwAlpha.alpha;
		}
	}

	// UI Event
	void DayClick0() { LoadMainMatchInfo(arMatchs[0]); }
	/// <summary>
	/// Handlers 0 to 6 map one to one onto arMatchs, so cell index and day offset must agree.
	/// </summary>
	void DayClick1() { LoadMainMatchInfo(arMatchs[1]); }
	void DayClick2() { LoadMainMatchInfo(arMatchs[2]); }
	void DayClick3() { LoadMainMatchInfo(arMatchs[3]); }
	void DayClick4() { LoadMainMatchInfo(arMatchs[4]); }
	void DayClick5() { LoadMainMatchInfo(arMatchs[5]); }
	void DayClick6() { LoadMainMatchInfo(arMatchs[6]); }

	/// <summary>
	/// Opens nothing unless both the match and its special chapter exist. The sub scene is parented
	/// under the schedule, and the ids are stored in fields because the callback receives only the
	/// SubScene.
	/// </summary>
	void LoadMainMatchInfo(int matchid)
	{
		Match MatchData = DBManager.Instance.GetGameMatch(matchid);
		if (null == MatchData)
			return;
		
		SMatch SMatchData = MatchData as SMatch;
		SChapter SChapterData = DBManager.Instance.GetGameChapter(SMatchData.chapter_id, eCONTENT.SPECIAL) as SChapter;
		if (null == SChapterData)
		{
			return;
		}
		m_LoadChapterId = SMatchData.chapter_id;
		m_LoadMatchId = matchid;
		SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MATCHINFO, m_ParentSpecialSchedule.transform, LoadMainMatchInfoComplete);
	}

	void LoadMainMatchInfoComplete(SubScene SubSceneData)
	{
		SubScene_MatchInfo MatchInfo = SubSceneData as SubScene_MatchInfo;
		if (null != MatchInfo)
		{
			// Opened from the calendar, the screen is view only: battle entry and the home button
			// are disabled right after setup.
			MatchInfo.SetMainMatchInfo(null, null, eCONTENT.SPECIAL, eCHAPTER.SPECIAL, m_LoadChapterId, m_LoadMatchId, GetEndTime(m_LoadChapterId));

			// 배틀 진입 차단
			MatchInfo.DisableBattleGoButton();
			MatchInfo.DisableHomeButton();
		}
	}

	/// <summary>
	/// Returns null when MatchManager has no end time for the chapter.
	/// </summary>
	System.Nullable<DateTime> GetEndTime(int chapterid)
	{
		DateTime dtChapterInfo;
		if (Singleton<MatchManager>.Instance.dicChapterEndTimes.TryGetValue(chapterid, out dtChapterInfo))
		{
			return dtChapterInfo;
		}
		return null;
	}

	/// <summary>
	/// Collects the valid chapters that match the given one in type, repeat value and exact weekday
	/// mask. This includes the chapter itself when it is in the list.
	/// </summary>
	void SetRepeatChapterList(SChapter SChapterData, ref List<SChapter> RepeatSChapterList)
	{
		foreach (SChapter ValidSChapter in m_ParentSpecialSchedule.ValidSChapterDataList)
		{
			// 종류가 같은거
			if (ValidSChapter.chapter_List_num != SChapterData.chapter_List_num)
				continue;
			
			// 중첩되어 있는거
			if (ValidSChapter.chapter_repeat != SChapterData.chapter_repeat)
				continue;

			// 요일까지 동일한 중첩데이터
			if (ValidSChapter.chapter_day != SChapterData.chapter_day)
				continue;

			RepeatSChapterList.Add(ValidSChapter);
		}
	}
}
