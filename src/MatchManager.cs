/*
 * Holds the player's per-match progress for normal and special matches, keyed by match id, and
 * derives chapter types, mission counts, league rankings and the current league chapter from it.
 * The entry checks read the m_PlayStart fields to decide whether a start request can go straight
 * to the battle page, and InitializePlayStart clears those fields. League rank lists are built
 * from PlayerLeagueResult or PlayerHLeagueResult plus the team result arrays, with the challenge
 * (H) set or the normal set chosen by chapter or match type. SaveFailMatchComplete stores a
 * match-complete message in PlayerPrefs as a hex string, and the SendCompleteFail methods later
 * decode and resend it. The class also keeps the all-star room info received from the server and
 * maps weather values to skill ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MatchManager : Singleton<MatchManager>
{
	//---------------------------------------------------------------------------------------------------
	#region 상수 정의
	//---------------------------------------------------------------------------------------------------
	public const int c_nEndPlayCount = 3;
	public const int c_nSuccessRank = 0;
	public const int c_nSpecialValidEnterLevel = 5;
	public const int c_cOpenChallengeModeChapterIndex = 30; // 챌린지 모드는 30 챕터부터
	public const string c_SaveNewQuest		=	"NewQuest";
	public const string c_SaveQuestCnt		=	"QuestCnt";
	public const string c_SaveNewLeague		=	"MCNewLeague";
	public const string c_SaveNewLeagueChallenge = "MCNewLeagueChallenge";
	public const string c_SaveNormalPlayChapterId = "LastNormalPlayerChapter";
	public const string c_SaveSpecialPlayChapterId = "LastSpecialPlayerChapter";
	public const string c_SaveShowNewHLeague = "ShowHLeaguePopup";

	public const string c_SaveSendFailMatch = "SendFailMatchComplete";
	public const string c_SaveSendFailMatchType = "SendFailMatchType";
	#endregion // 상수 정의

	
	//---------------------------------------------------------------------------------------------------
	#region 변수 정의
	//---------------------------------------------------------------------------------------------------
	private Dictionary<int, BasicMatch>				m_dicBasicMatch = new Dictionary<int, BasicMatch>();
	/// <summary>
	/// Special match progress, keyed by match id. GetMatchInfo checks this dictionary only after
	/// dicMatch misses.
	/// </summary>
	private Dictionary<int, BasicSpecialMatch>		m_dicBasicSpecialMatch = new Dictionary<int, BasicSpecialMatch>();
	/// <summary>
	/// Keyed by chapter id. IsExistGuerrilla and GetQuestCount look these ids up as special
	/// chapters, and the key count is SpecialMatchChapterCnt.
	/// </summary>
	private Dictionary<int, DateTime>				m_dicChapterEndTimes = new Dictionary<int, DateTime>();

	// 올스타전 방 정보
	private Dictionary<long, BasicAllStarRoomInfo> 	m_dicAllStarRoomInfo = new Dictionary<long, BasicAllStarRoomInfo>(); // 방장캐릭터 키, 방 정보
	/// <summary>
	/// Backing field for IsChallengeMode. Its setter only stores true while challenge mode is open.
	/// </summary>
	private bool m_IsChallengeMode = false;

	/// <summary>
	/// Per-team results for a normal league. SortMatchRank pairs index i with the chapter's
	/// matchs[i], and InitLeagueResult zeroes the array.
	/// </summary>
	public int[] arTeamLeagueResult = new int[3];
	public int[] arTeamHLeagueResult = new int[3];

	/// <summary>
	/// Both tables are indexed by the integer value of eWEATHER and filled in the constructor.
	/// </summary>
	public int[]	m_arWeatherSkillList = new int[6];
	public int[]	m_arWeatherImmunitySkillList = new int[6];


	//---------------------------------------------------------------------------------------------------
	#endregion // 변수 정의

	public MatchManager()
	{
		// Slot i of each table is read by GetWeatherSkillId or GetWeatherImmunitySkillId for the
		// weather whose enum value is i.
		m_arWeatherSkillList[0] = 1000000;
		m_arWeatherSkillList[1] = 1000001;
		m_arWeatherSkillList[2] = 1000002;
		m_arWeatherSkillList[3] = 1000003;
		m_arWeatherSkillList[4] = 1000004;
		m_arWeatherSkillList[5] = 1000005;

		// Slot 0 of the immunity table holds 0. The other slots hold distinct ids.
		m_arWeatherImmunitySkillList[0] = 0;
		m_arWeatherImmunitySkillList[1] = 1100001;
		m_arWeatherImmunitySkillList[2] = 1100002;
		m_arWeatherImmunitySkillList[3] = 1100003;
		m_arWeatherImmunitySkillList[4] = 1100004;
		m_arWeatherImmunitySkillList[5] = 1100005;
	}

	#region 프로퍼티
	//---------------------------------------------------------------------------------------------------
	#region 리스트 프로퍼티
	public Dictionary<int, BasicMatch> dicMatch
	{ get { return m_dicBasicMatch; } }

	public Dictionary<int, BasicSpecialMatch> dicSpecialMatch
	{ get { return m_dicBasicSpecialMatch; } }

	/// <summary>
	/// Callback for the special-match entry flow. Nothing in this class invokes or clears it.
	/// </summary>
	public Action OnRecvSpecialMatchFunc { get; set; } // 스페셜 매치에 들어가기 전에 불러줄 함수.
	
	public Dictionary<int, DateTime> dicChapterEndTimes
	{ get { return m_dicChapterEndTimes; } }

	public Dictionary<long, BasicAllStarRoomInfo> dicAllStarRoomInfo
	{ get { return m_dicAllStarRoomInfo; } }
	#endregion // 리스트 프로퍼티

	public int PlayerLeagueResult { get; set; }
	public int PlayerHLeagueResult { get; set; }
	public eCONTENT m_PlayStartContent { get; set; }
	public eCHAPTER m_PlayStartChapterType { get; set; }
	public int m_PlayStartChapterId { get; set; }
	public bool	m_PlayBattle { get; set; }

	public int PlayMatchId { get; set; }
	public int NormalPlayChapterId { get; set; }
	public int SpecialPlayChapterId { get; set; }
	public bool PlayPVP { get; set; }

	/// <summary>
	/// Challenge mode can only be switched on once the normal league has reached the opening
	/// chapter.
	/// </summary>
	public bool IsChallengeMode
	{
		set
		{
			// For example, if the current normal league chapter has chapter_num 29, assigning true
			// stores false. At 30 or above, assigning true stores true.
			m_IsChallengeMode = value && IsOpenChallengeMode;
		}
		get
		{
			return m_IsChallengeMode;
		}
	}

	public bool IsOpenChallengeMode
	{
		get
		{
			// Uses the normal (non-challenge) league's chapter_num. Returns false when no league
			// chapter is found, because the index is then 0.
			return GetLeagueChapterIndex(false) >= c_cOpenChallengeModeChapterIndex;
		}
	}
	//---------------------------------------------------------------------------------------------------
	#endregion // 프로퍼티


	#region 매칭 메소드

	#region 미션 클리어 갯수 확인
	//-------------------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------------------
	/**
	GetNormalMatchMissionCnt : 모든 정규 매치에 대해 미션 완료 갯수 카운트
	@param outClearCnt : 미션 클리어 갯수
	@param outTotalCnt : 총 미션 수
	*/
	public void GetNormalMatchMissionCnt(out int outClearCnt, out int outTotalCnt)
	{
		outClearCnt = 0;
		outTotalCnt = 0;

		// Only matches whose MatchStatus is 1 contribute. Matches with any other status add
		// nothing to either total.
		foreach (BasicMatch matchInfo in dicMatch.Values)
		{
			// 진행중이거나 완료한것만
			if (matchInfo.MatchStatus == 1)
			{
				// Each mission status entry counts toward the total, and any non-zero entry counts
				// as cleared. For example, {1,0,2} gives 2 cleared out of 3.
				foreach (var mission in matchInfo.sMission.MissionStatus)
				{
					outTotalCnt++;
					if (mission != 0)
						outClearCnt++;
				}
			}
		}
	}

	/**
	챕터 미션 클리어 갯수 확인
	@param outClearCnt : 클리어한 갯수
	@param outTotalCnt : 총 미션 수
	@return true: 정상적으로 수행 , false: 문제 발생
	*/
	public bool GetChapterMissionCnt(int chapterID, out int outClearCnt, out int outTotalCnt)
	{
		outClearCnt = 0;
		outTotalCnt = 0;

		// Returns false both when the chapter is not in the DB and when its type is not FREE. The
		// out values stay 0 in those cases.
		var ch = SingletonBehaviour<DBManager>.Instance.GetGameChapter(chapterID, eCONTENT.NORMAL);
		if (ch != null)
		{
			if (GetChapterType(ch, eCONTENT.NORMAL) != eCHAPTER.FREE )
				return false;

			// Match ids with no entry in dicMatch are skipped, so they add nothing to either
			// count.
			foreach (int matchId in ch.matchs)
			{
				BasicMatch matchInfo;
				if (dicMatch.TryGetValue(matchId, out matchInfo))
				{
					foreach (var mission in matchInfo.sMission.MissionStatus)
					{
						outTotalCnt++;
						if (mission != 0)
							outClearCnt++;
					}
				}
			}

			return true;
		}

		return false;
	}
	#endregion // 미션 클리어 갯수 확인


	#region 퀘스트 갯수 체크
	public int SpecialMatchChapterCnt
	{
		get { return m_dicChapterEndTimes.Count; }
	}

	/**
	IsExistGuerrilla : 전쟁터 컨텐츠 존재 확인
	@return : true: 전쟁터 단일 컨텐츠 존재, false: 전쟁터 컨텐츠가 존재하지 않음
	*/
	public bool IsExistGuerrilla
	{
		get
		{
			// Returns on the first chapter that is a guerrilla chapter. Ids that the DB does not
			// resolve as SChapter are ignored.
			foreach (int chapterId in m_dicChapterEndTimes.Keys)
			{
				SChapter sChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(chapterId, eCONTENT.SPECIAL) as SChapter;
				if (sChapter != null)
				{
					if (sChapter.IsGuerrilla)
						return true;
				}
			}
			return false;
		}
	}
	
	/**
	GetQuestCount : 서버에서 수신한 퀘스트 갯수를 연산
	*/
	public int GetQuestCount
	{
		get
		{
			// While no chapter end times have been received, returns the count cached in
			// PlayerPrefs by the last computed call (0 if never cached).
			if (m_dicChapterEndTimes.Count == 0)
			{
				return PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveQuestCnt), 0);
			}

			// Counts the received chapters whose special chapter type is QUEST, then caches the
			// result. Reading this property therefore writes to PlayerPrefs.
			int result = 0;
			foreach (int chapterId in m_dicChapterEndTimes.Keys)
			{
				SChapter sChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(chapterId, eCONTENT.SPECIAL) as SChapter;
				if (sChapter != null)
				{
					if (sChapter.chapter_type == eSPECIALCHAPTER.QUEST)
						result++;
				}
			}
			PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveQuestCnt), result);
			return result;
		}
	}
	#endregion // 퀘스트 갯수 체크

	#region 매치 데이터 확인
	//-------------------------------------------------------------------------------------------
	/**
	 해당 매치의 데이터를 참조하여 돌려주는 함수(매치 정보가 없을 시 null 반환)
	*/
	public BasicMatch? GetMatchInfo(int MatchId)
	{
		// Normal matches are searched first, so an id present in both dictionaries resolves to the
		// normal entry. Special matches yield their inner match.
		if (dicMatch.TryGetValue(MatchId, out var basicMatch))
		{
			return basicMatch;
		}

		if (dicSpecialMatch.TryGetValue(MatchId, out var basicSpecialMatch))
		{
			return basicSpecialMatch.match;
		}

		return null;
	}

	/**
	해당 스페셜 매치의 데이터를 참조하여 돌려주는 함수(매치 정보가 없을 시 null 반환)
	*/
	public BasicSpecialMatch? GetSpecialMatchInfo(int MatchId)
	{
		if (dicSpecialMatch.TryGetValue(MatchId, out var basicSpecialMatch))
		{
			return basicSpecialMatch;
		}

		return null;
	}
	#endregion // 매치 데이터 확인

	#region 챕터 타입(무료, 진행, 완료)
	//-------------------------------------------------------------------------------------------
	/**
	 해당 챕터의 매치들의 상태를 검사해 챕터의 타입을 결정하는 함수
	*/
	public eCHAPTER GetChapterType(int[] arStatus, eCONTENT ContentType)
	{
		// The special and all-star content types short-circuit before any status is read, so
		// arStatus may be null for them.
		if (ContentType == eCONTENT.SPECIAL)
			return eCHAPTER.SPECIAL;
		if (ContentType == eCONTENT.ALLSTAR)
			return eCHAPTER.ALLSTAR;

		// Reads up to three entries, and the first entry with a status from 0 to 6 decides the
		// result. For example, {7,1,0} skips 7 and returns FREE. A non-special call with fewer
		// than three entries throws if the earlier entries do not decide.
		for (int i = 0; i < 3; i++)
		{
			if (arStatus[i] == 0 ||
				arStatus[i] == 2 ||
				arStatus[i] == 3 ||
				arStatus[i] == 4 ||
				arStatus[i] == 5 ||
				arStatus[i] == 6)
			{
				return eCHAPTER.NORMAL;
			}

			if (arStatus[i] == 1)
			{
				return eCHAPTER.FREE;
			}
		}

		return eCHAPTER.NOTHING;
	}

	//-------------------------------------------------------------------------------------------
	/**
	 해당 매치의 타입을 가져오는 함수
	*/
	public eCHAPTER GetChapterType(BasicMatch MatchInfo, eCONTENT ContentType)
	{
		if (ContentType == eCONTENT.SPECIAL)
			return eCHAPTER.SPECIAL;

		// Status 1 maps to FREE, statuses 0 and 2–6 map to NORMAL, and anything else maps to
		// NOTHING.
		switch (MatchInfo.MatchStatus)
		{
			case 1:
				return eCHAPTER.FREE;
			case 0:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				return eCHAPTER.NORMAL;
			default:
				return eCHAPTER.NOTHING;
		}
	}

	//-------------------------------------------------------------------------------------------
	/**
	 해당 챕터의 매치들의 상태를 검사해 챕터의 타입을 결정하는 함수
	*/
	public eCHAPTER GetChapterType(Chapter ChapterData, eCONTENT ContentType)
	{
		if (ContentType == eCONTENT.SPECIAL)
			return eCHAPTER.SPECIAL;

		// The first match id found by GetMatchInfo decides the chapter type, and later matches are
		// ignored. If no match is found, the result stays NOTHING.
		eCHAPTER Result = eCHAPTER.NOTHING;
		foreach (var matchId in ChapterData.matchs)
		{
			var MatchInfo = GetMatchInfo(matchId);

			if (MatchInfo != null && Result == eCHAPTER.NOTHING)
				Result = GetChapterType(MatchInfo.Value, ContentType);
		}

		return Result;
	}
	#endregion // 챕터 타입(무료, 진행, 완료)

	#region 매치 상태(도전, 진행중, 완료)
	//-------------------------------------------------------------------------------------------
	public eNORMALMATCH GetNorMatchType(BasicMatch MatchInfo)
	{
		// Statuses 0 and 2 map to PROGRESS, 3 maps to DISABLE, 1 and 4–6 map to COMPLETE, and
		// others map to NOTHING.
		switch (MatchInfo.MatchStatus)
		{
			case 0:
				return eNORMALMATCH.PROGRESS;
			case 1:
				return eNORMALMATCH.COMPLETE;
			case 2:
				return eNORMALMATCH.PROGRESS;
			case 3:
				return eNORMALMATCH.DISABLE;
			case 4:
				return eNORMALMATCH.COMPLETE;
			case 5:
				return eNORMALMATCH.COMPLETE;
			case 6:
				return eNORMALMATCH.COMPLETE;
			default:
				return eNORMALMATCH.NOTHING;
		}
	}
	#endregion // 매치 상태(도전, 진행중, 완료)
	
	#endregion // 매칭 메소드

	#region 올스타전
	// Send
	Action OnRecvMyAllStarMsgFunc { get; set; } // 전쟁터 수신시 해당 함수를 불러주므로 반드시 프로퍼티 초기화 선행되어야 함.

	/// <summary>
	/// Count of other players' rooms, set from each SC_MyAllStar response.
	/// </summary>
	public int OtherAllStarRoomCnt { get; private set; }

	MyAllStarRoomInfo m_MyAllStarRoomInfo = new MyAllStarRoomInfo();
	public MyAllStarRoomInfo MyAllStarRoomInfo
	{
		get { return m_MyAllStarRoomInfo; }
	}

	/// <summary>
	/// 올스타전 : MyAllStarRoom 요청
	/// </summary>
	public void Send_CS_MyAllStar(Action onRecvFunc)
	{
		// Only one callback is held, so a second request before the reply replaces the first
		// callback.
		OnRecvMyAllStarMsgFunc = onRecvFunc;

		CS_MyAllStar msg = new CS_MyAllStar();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
	}

	// Recv
	public void OnRev_SC_MyAllStar(SC_MyAllStar msg)
	{
		MyAllStarRoomInfo.FromServerData(msg);
		OtherAllStarRoomCnt = msg.total_other_room_cnt;
		

		// The callback runs once for the reply and is then cleared, so later replies without a new
		// request invoke nothing.
		if (OnRecvMyAllStarMsgFunc != null)
		{
			OnRecvMyAllStarMsgFunc();
			OnRecvMyAllStarMsgFunc = null;
		}
	}

	public void OnRecv_SC_AllStarCreate(SC_AllStarCreate msg)
	{
		// A create reply refreshes only the player's own room. OtherAllStarRoomCnt is left
		// unchanged.
		MyAllStarRoomInfo.FromServerData(msg.my_room_info);
	}

	#endregion // 올스타전
	/**
	리그 챕터 완료 조사
	@param ChapterData[in] 해당 리그 챕터
	@return true: 모두 승리, false: 적어도 하나는 승리하지 못함(패)
	*/
	public bool IsCompleteLeague(Chapter ChapterData)
	{
		// Starts as true, so a chapter whose matches are all 0 or missing from progress counts as
		// complete.
		bool Win = true;
		var arMatchIdList = ChapterData.matchs;
		for (int i = 0; i < arMatchIdList.Length; i++)
		{
			if (arMatchIdList[i] == 0) // 올스타 매치 번호는 0으로 셋팅됨
			{	
				continue;
			}

			var basicInfo = Singleton<MatchManager>.Instance.GetMatchInfo(arMatchIdList[i]);

			if (basicInfo != null)
			{
				// MatchStatus is compared directly with the integer value of eRESULT.WIN. Any
				// match not at that value makes the result false.
				if (basicInfo.Value.MatchStatus != (int)eRESULT.WIN)
					Win = false;
			}
		}

		return Win;
	}

	/**
	리그 챕터 실패 조사
	@param ChapterData[in] 해당 리그 챕터
	@return true: 1개라도 실패, false: 1개도 실패 하지 않음 (승 or 드로우)
	*/
	public bool IsFailCompleteLeague(Chapter ChapterData)
	{
		bool Fail = false;
		var arMatchIdList = ChapterData.matchs;
		for (int i = 0; i < arMatchIdList.Length; i++)
		{
			if (arMatchIdList[i] == 0) // 올스타 매치 번호는 0으로 셋팅됨
			{	
				continue;
			}

			var basicInfo = Singleton<MatchManager>.Instance.GetMatchInfo(arMatchIdList[i]);

			if (basicInfo != null)
			{
				// Only a status equal to eRESULT.LOSS counts as a failure. Missing matches and
				// all-star slots (id 0) are ignored.
				if (basicInfo.Value.MatchStatus == (int)eRESULT.LOSS)
					Fail = true;
			}
		}

		return Fail;
	}

	/**
	리그 결과 초기화
	*/
	public void InitLeagueResult() 
	{
		// Chooses the challenge (H) result set or the normal one from the current battle's match
		// or chapter type, then zeroes the player result and all three team slots of that set.
		if (Singleton<BattleInfo>.Instance.BattleMatch is HMatch || Singleton<BattleInfo>.Instance.BattleChapter is HChapter)
		{
			PlayerHLeagueResult = 0;
			for (int i = 0; i < arTeamHLeagueResult.Length; i++)
			{
				arTeamHLeagueResult[i] = 0;
			}
		}
		else 
		{	
			PlayerLeagueResult = 0;
			for (int i = 0; i < arTeamLeagueResult.Length; i++)
			{
				arTeamLeagueResult[i] = 0;
			}
		}
		     
	}
	
	#region 튜토리얼 연결
	/**
	도장깨기 챕터를 보기 전 바로 배틀 페이지로 이동유무 체크
	@return true: 배틀 페이지 바로 가기, false: 기존의 동일
	*/
	public bool IsDirectBattlePageByNormalMatch()
	{
		// During a tutorial, only the step window decides, and none of the play-start checks below
		// run.
		if (TutorialManager.CreateInstance)
		{
			if (IsDirectBattlePageTutorialStep() == true)
				return true;

			return false;
		}

		// Requires both a start chapter id and the direct-battle flag. The later checks reject the
		// event chapter, full card or spirit stone inventories, and content other than normal or
		// special.
		if (m_PlayStartChapterId == 0 || m_PlayBattle == false) // 정보 없으면 패스, 바로 배틀 되는 플래그 체크
			return false;

		// 아젠다 체크를 했다면 패스
		if (m_PlayStartContent == eCONTENT.NOTHING &&
			m_PlayStartChapterType == eCHAPTER.NOTHING)
		{
			return false;
		}

		if (m_PlayStartChapterId == TutorialManager.st_nEventChapterId)
			return false;

		if (Singleton<Inventory>.Instance.IsCardCntOver == true ||
			Singleton<SpiritStoneInventory>.Instance.IsSpiritStoneCntOver == true)
		{
			return false;
		}

		if (Singleton<MatchManager>.Instance.m_PlayStartContent != eCONTENT.NORMAL &&
			Singleton<MatchManager>.Instance.m_PlayStartContent != eCONTENT.SPECIAL)
		{
			return false;
		}

		// 정규 챕터
		var normalChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter(m_PlayStartChapterId, eCONTENT.NORMAL) as Chapter;
		// Succeeds if the start chapter id resolves either as a normal chapter or as a special
		// chapter in the DB.
		if (normalChapterData != null)
		{
			return true;
		}

		// 스페셜 챕터
		var specialChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter(m_PlayStartChapterId, eCONTENT.SPECIAL) as Chapter;
		if (specialChapterData != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only for tutorial steps 251 through 266 inclusive.
	/// </summary>
	public bool IsDirectBattlePageTutorialStep()
	{
		// 145/7 매치 이므로 < 텐바이 오픈 > 단계는 거쳐서 배틀로 감.
		if (SingletonBehaviour<TutorialManager>.Instance.m_CurrentStep < 251)
			return false;

		if (SingletonBehaviour<TutorialManager>.Instance.m_CurrentStep >= 267)
			return false;
		
		return true;
	}

	
	//-------------------------------------------------------------------------------------------
	/**
	콜로세우로 들어가기 전에 바로 배틀에 들어가는지 유무 체크
	@ return true: 배틀 페이지 바로 가기, false: 기존의 동일
	*/
	public bool IsDirectBattlePageByColosseum()
	{
		// Unlike the normal-match check, an active tutorial always blocks direct entry here, and
		// the m_PlayBattle flag is not consulted.
		if (TutorialManager.CreateInstance)
		{
			return false;
		}

		if (m_PlayStartContent == eCONTENT.NOTHING && m_PlayStartChapterType == eCHAPTER.NOTHING)
		{
			return false;
		}
		if (m_PlayStartChapterId == TutorialManager.st_nEventChapterId)
			return false;

		if (Singleton<Inventory>.Instance.IsCardCntOver == true ||
			Singleton<SpiritStoneInventory>.Instance.IsSpiritStoneCntOver == true)
		{
			return false;
		}

		// Requires PlayMatchId to resolve to a DB match, the start content to be COLOSSEUM, and
		// the match to be a CMatch or an RMatch.
		Match colosseumMatch = SingletonBehaviour<DBManager>.Instance.GetGameMatch(Singleton<MatchManager>.Instance.PlayMatchId);
		if(colosseumMatch == null)
		{
			return false;
		}

		if (Singleton<MatchManager>.Instance.m_PlayStartContent != eCONTENT.COLOSSEUM)
		{
			return false;
		}
		if(colosseumMatch is CMatch || colosseumMatch is RMatch)
		{
			return true;
		}

		return false;
	}

	//-------------------------------------------------------------------------------------------
	/**
	리그에 들어가기 전에 바로 배틀에 들어가는지 유무 체크
	@ return true: 배틀 페이지 바로 가기, false: 기존의 동일
	*/
	public bool IsDirectBattlePageByLeague()
	{
		if (TutorialManager.CreateInstance)
		{
			return false;
		}

		if (m_PlayStartContent == eCONTENT.NOTHING && m_PlayStartChapterType == eCHAPTER.NOTHING)
		{
			return false;
		}
		if (m_PlayStartChapterId == TutorialManager.st_nEventChapterId)
			return false;

		if (Singleton<Inventory>.Instance.IsCardCntOver == true ||
			Singleton<SpiritStoneInventory>.Instance.IsSpiritStoneCntOver == true)
		{
			return false;
		}
		
		// Direct entry into the league also needs the start content to be PVP and PlayPVP to be
		// set.
		if (Singleton<MatchManager>.Instance.m_PlayStartContent != eCONTENT.PVP)
		{
			return false;
		}

		if (Singleton<MatchManager>.Instance.PlayPVP)
		{
			return true;
		}

		return false;
	}
	#endregion

	#region 리그
	//-------------------------------------------------------------------------------------------
	/**
	@param A [in] : A match
	@param B [in] : B match
	*/
	//-------------------------------------------------------------------------------------------
	public static int RankSort(CMatchRank A, CMatchRank B)
	{
		// Higher m_nResult sorts first. For equal results the player entry goes ahead of a team
		// entry. For example, player 3 and team 3 put the player first, while player 2 and team 3
		// put the team first.
		if (A.m_nResult > B.m_nResult) return -1;
		if (B.m_nResult > A.m_nResult) return 1;
		if (A.m_nResult == B.m_nResult)
		{
			if (A.m_bIsPlayer == true && B.m_bIsPlayer == true)
				return 0;

			if (A.m_bIsPlayer == true)
				return -1;

			if (B.m_bIsPlayer == true)
				return 1;
		}

		return 0;
	}

	//-------------------------------------------------------------------------------------------
	public void SortMatchRank(ref List<CMatchRank> MatchRankList, Chapter ChapterData)
	{
		// Both branches rebuild the list from scratch with the player entry (id 1) first and then
		// one entry per chapter match. They differ only in which result set they read.
		if (ChapterData is HChapter)
		{
			MatchRankList.Clear();
			CMatchRank MatchRank = new CMatchRank(1 , Singleton<MatchManager>.Instance.PlayerHLeagueResult, true);
			MatchRankList.Add(MatchRank);

			for (int i = 0; i < ChapterData.matchs.Length; i++)
			{
				int TeamMatchId = ChapterData.matchs[i];
				// Match ids that the DB cannot resolve, including 0, are skipped. The team result
				// is still taken from the same index i as the chapter slot.
				Match team1Match = SingletonBehaviour<DBManager>.Instance.GetGameMatch(TeamMatchId);
				if (team1Match == null)
					continue;

				MatchRank = new CMatchRank(TeamMatchId, Singleton<MatchManager>.Instance.arTeamHLeagueResult[i], false);
				MatchRankList.Add(MatchRank);
			}

			MatchRankList.Sort(RankSort);
		}
		else
		{
			MatchRankList.Clear();
			CMatchRank MatchRank = new CMatchRank(1 , Singleton<MatchManager>.Instance.PlayerLeagueResult, true);
			MatchRankList.Add(MatchRank);

			for (int i = 0; i < ChapterData.matchs.Length; i++)
			{
				int TeamMatchId = ChapterData.matchs[i];
				Match team1Match = SingletonBehaviour<DBManager>.Instance.GetGameMatch(TeamMatchId);
				if (team1Match == null)
					continue;

				MatchRank = new CMatchRank(TeamMatchId, Singleton<MatchManager>.Instance.arTeamLeagueResult[i], false);
				MatchRankList.Add(MatchRank);
			}

			MatchRankList.Sort(RankSort);
		}
	}
	
	//-------------------------------------------------------------------------------------------
	public void SetSaveShowNewLeagueMC(int nChapterId)
	{
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNewLeague), nChapterId);	
	}

	public void SetSaveShowNewLeagueMCChallenge(int nChapterId)
	{
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNewLeagueChallenge), nChapterId);
	}

	public void SetShowNewQuest(int cnt)
	{
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNewQuest), cnt);
	}

	public bool IsValidPlayNewQuest()
	{
		int cnt = PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNewQuest), 0);
		return cnt > 0;
	}
	
	//-------------------------------------------------------------------------------------------
	public bool IsValidPlayMCNewLeague()
	{
		// A non-zero result in the current mode's league means play has already started, so no
		// new-league notice is shown.
		if (!Singleton<MatchManager>.Instance.IsChallengeMode && Singleton<MatchManager>.Instance.PlayerLeagueResult != 0)
			return false;

		if (Singleton<MatchManager>.Instance.IsChallengeMode && Singleton<MatchManager>.Instance.PlayerHLeagueResult != 0)
			return false;

		// Reads the last chapter id saved by SetSaveShowNewLeagueMC or
		// SetSaveShowNewLeagueMCChallenge for the current mode (0 if never saved).
		int savedChapterId = 0;

		if (!Singleton<MatchManager>.Instance.IsChallengeMode)
		{
			savedChapterId = PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(MatchManager.c_SaveNewLeague));
		}
		else if (Singleton<MatchManager>.Instance.IsChallengeMode)
		{
			savedChapterId = PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(MatchManager.c_SaveNewLeagueChallenge));
		}

		if (dicMatch.Count == 0)
		{
			return false;
		}
		
		// sort 시켜 제일 첫 번째(첫 매치)를 가져온다.
		List<int> MatchList = FilterAndSortMatchList();
		if (MatchList.Count == 0)
		{
			return false;
		}
		
		// Walks the DB chapter list for the current mode and tracks the chapter holding the first
		// id from the sorted list. The check returns true once that chapter's key exceeds the
		// saved id.
		int FirstLeagueChapterId = 0;
		List<Chapter> DbChapterList = SingletonBehaviour<DBManager>.Instance.GetGameChapterList(eCONTENT.NORMAL, IsChallengeMode);
		foreach (Chapter ch in DbChapterList)
		{
			for (int i = 0; i < ch.matchs.Length; i++)
			{
				if (MatchList[0] == ch.matchs[i])
				{
					FirstLeagueChapterId = ch.Key;
				}
			}

			// The last normal and last challenge chapters are skipped before the comparison, but a
			// match found in them still updates FirstLeagueChapterId for later iterations.
			if (ch.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId ||
				ch.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId)
				continue;

			if (FirstLeagueChapterId > savedChapterId)
				return true;
		}

		return false;
	}

	#region 리그모드
	/// <summary>
	/// Returns true when the match's kind differs from the requested mode, which makes RemoveAll
	/// drop it. A match id the DB cannot resolve counts as non-challenge.
	/// </summary>
	private bool FilterMatchFunc(int matchID, bool bChallenge)
	{
		Match newMatch = SingletonBehaviour<DBManager>.Instance.GetGameMatch(matchID);
		bool isChallengeMatch = newMatch is HMatch;
		return bChallenge != isChallengeMatch;
	}

	// 리그 매치 중, 현재 모드와 같은 매치 id 목록을 얻어온다
	// 그 중 id 가 가장 작은 매치를 반환한다
	private List<int> FilterAndSortMatchList(bool? bChallenge = null)
	{
		// With no argument, the current IsChallengeMode decides which kind of match to keep.
		bool _bChallenge = false;
		if (!bChallenge.HasValue)
		{
			_bChallenge = IsChallengeMode;
		}
		else
		{
			_bChallenge = bChallenge.Value;
		}
		
		List<int> MatchList = dicMatch.Keys.ToList();

		MatchList.RemoveAll((id) => FilterMatchFunc(id, _bChallenge));
		// DescendingChapter puts higher ids first, so element 0 is the largest remaining match id.
		MatchList.Sort(DescendingChapter);

		return MatchList;
	}

	/// <summary>
	/// Maps the highest-id match of the requested mode to the chapter that contains it. Returns 0
	/// when no match of that mode is in progress.
	/// </summary>
	public int GetLeagueChapterId(bool? bChallenge = null)
	{
		List<int> MatchList = FilterAndSortMatchList(bChallenge);

		if (MatchList.Count == 0)
		{
			return 0;
		}

		int FirstLeagueChapterId = 0;
		// If more than one chapter contains the match, the last one in the list wins.
		List<Chapter> DbChapterList = SingletonBehaviour<DBManager>.Instance.GetGameChapterList(eCONTENT.NORMAL, bChallenge);
		foreach (Chapter ch in DbChapterList)
		{
			for (int i = 0; i < ch.matchs.Length; i++)
			{
				if (MatchList[0] == ch.matchs[i])
				{
					FirstLeagueChapterId = ch.Key;
				}
			}
		}

		return FirstLeagueChapterId;
	}

	public int GetLeagueChapterIndex(bool? bChallenge = null)
	{
		// Returns the chapter's chapter_num rather than its id. Returns 0 when no league chapter
		// is found.
		int chapterId = GetLeagueChapterId(bChallenge);
		Chapter currentChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter(chapterId, eCONTENT.NORMAL, bChallenge);

		return currentChapterData == null ? 0 : currentChapterData.chapter_num;
	}
	#endregion	// 리그모드

	//-------------------------------------------------------------------------------------------
	private int DescendingChapter(int a, int b)
	{
		if (a > b) return -1;
		return 1;
	}
	#endregion // 리그

	#region 휴먼 네트워크
	//-------------------------------------------------------------------------------------------
	public void InitializePlayStart()
	{
		// Resets every field that the IsDirectBattlePage checks read, so those checks return false
		// until the fields are set again.
		m_PlayStartContent = eCONTENT.NOTHING;
		m_PlayStartChapterType = eCHAPTER.NOTHING;
		m_PlayStartChapterId = 0;

		PlayMatchId = 0;
		m_PlayBattle = false;

		// Goes through the setter, which stores false regardless of whether challenge mode is
		// open.
		IsChallengeMode = false;
	}

	//-------------------------------------------------------------------------------------------
	public int GetLeagueMyRank(Chapter ChapterData)
	{
		// The rank is the player's index in the sorted list, so 0 means first place. For example,
		// player 5 with teams 7, 3 and 2 gives rank 1.
		List<CMatchRank> MatchRankList = new List<CMatchRank>();
		Singleton<MatchManager>.Instance.SortMatchRank(ref MatchRankList, ChapterData);

		int Rank = 0;
		for (int i = 0; i < MatchRankList.Count; i++)
		{
			if (MatchRankList[i].m_bIsPlayer == true)
				Rank = i;
		}

		MatchRankList = null;

		return Rank;
	}


	public void SaveLastNormalPlayChapterId()
	{
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNormalPlayChapterId), NormalPlayChapterId);	
	}

	public int GetLoadLastNormalPlayChapterId()
	{
		return PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveNormalPlayChapterId));
	}

	public void SaveLastSpecialPlayChapterId()
	{
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSpecialPlayChapterId), SpecialPlayChapterId);	
	}

	public int GetLoadLastSpecialPlayChapterId()
	{
		return PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSpecialPlayChapterId));
	}
	#endregion

	#region 리전매치 실패 복구
	public void InitSendFailCompleteMsg()
	{
		// Empties the stored message and sets the type to NOTHING. SendCompleteFailMsg then
		// returns at its empty-string check.
		PlayerPrefs.SetString(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatch), string.Empty);
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatchType), (int)eFAILMATCH.NOTHING);
	}

	public void SendCompleteFailMsg()
	{
		// Nothing is sent when no message is stored. This method leaves the stored entry in place,
		// and InitSendFailCompleteMsg is what clears it.
		string hex = PlayerPrefs.GetString(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatch));
		if (string.IsNullOrEmpty(hex))
			return;

		eFAILMATCH eMatchType = (eFAILMATCH)PlayerPrefs.GetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatchType));

		// For the arena type, the stored bytes are not replayed. A dummy-load request with
		// checksum 0 is sent instead.
		if (eMatchType == eFAILMATCH.PVPARENA)
		{
			CS_ArenaDummyLoad msg = new CS_ArenaDummyLoad();
			msg.client_checksum = 0;

			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
			return;
		}
		
		// Rebuilds the bytes written by SaveFailMatchComplete, two hex characters per byte. For
		// example, "1F0A" becomes {0x1F, 0x0A}. Integer division drops a trailing odd character.
		string[] array = new string [hex.Length / 2];
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = hex.Substring(i * 2, 2);
		}

		byte[] bytes = new byte[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			bytes[i] = Convert.ToByte(array[i], 16);
		}

		// First reads only the MsgBase header to get the message id, maps that id to its concrete
		// type, and then deserializes the whole buffer as that type before resending it.
		MsgBase MsgBaseData = CNetConverter.ByteArrayToObject<MsgBase>(bytes, 0);
		Type MsgType = SingletonBehaviour<NetworkManager>.Instance.GetMsgType(MsgBaseData.msg);
		object objMsg = CNetConverter.ByteArrayToObject(bytes, MsgType);

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(objMsg);
	}

	public void SaveFailMatchComplete(eFAILMATCH eMatchType, object FailMsg)
	{
		// BitConverter.ToString writes bytes as "1F-0A". Removing the dashes gives "1F0A", the
		// two-characters-per-byte form that the send methods parse.
		byte[] Msgbytes = CNetConverter.ObjectToByteArray(FailMsg);
		string hex = BitConverter.ToString(Msgbytes);
		hex = hex.Replace("-", "");
		PlayerPrefs.SetString(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatch), hex);
		PlayerPrefs.SetInt(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatchType), (int)eMatchType);
	}

	#endregion

	#region 갤럭시아레나 패패[잘못된 승리] 버그 복구
	//----------------------------------------------
	// 패자의 전투결과 복구
	// 현재 정말 급한 요청으로 코드 지저분한거 양해부탁.(메시지 타입지식이 필요하나, 다른 메시지는 사용해서는 안됨!)
	public void SendCompleteFailMsgGalaxyArena()
	{
		// Decodes and resends the stored message the same way as SendCompleteFailMsg, but without
		// the message-type check.
		string hex = PlayerPrefs.GetString(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatch));
		if (string.IsNullOrEmpty(hex))
			return;

		string[] array = new string [hex.Length / 2];
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = hex.Substring(i * 2, 2);
		}

		byte[] bytes = new byte[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			bytes[i] = Convert.ToByte(array[i], 16);
		}

		MsgBase MsgBaseData = CNetConverter.ByteArrayToObject<MsgBase>(bytes, 0);
		Type MsgType = SingletonBehaviour<NetworkManager>.Instance.GetMsgType(MsgBaseData.msg);
		object objMsg = CNetConverter.ByteArrayToObject(bytes, MsgType);

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(objMsg);
	}

	// 승자의 잘못된 전투결과 복구
	// 현재 정말 급한 요청으로 코드 지저분한거 양해부탁.(메시지 타입지식이 필요하나, 다른 메시지는 사용해서는 안됨!)
	public void SendCompleteFailMsgGalaxyArenaLose()
	{
		string hex = PlayerPrefs.GetString(OptionManager.Instance.GetPlayerPrefsKey(c_SaveSendFailMatch));
		if (string.IsNullOrEmpty(hex))
			return;

		string[] array = new string [hex.Length / 2];
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = hex.Substring(i * 2, 2);
		}

		byte[] bytes = new byte[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			bytes[i] = Convert.ToByte(array[i], 16);
		}

		MsgBase MsgBaseData = CNetConverter.ByteArrayToObject<MsgBase>(bytes, 0);
		Type MsgType = SingletonBehaviour<NetworkManager>.Instance.GetMsgType(MsgBaseData.msg);
		object objMsg = CNetConverter.ByteArrayToObject(bytes, MsgType);

		// The cast throws InvalidCastException if the stored message is not a
		// CS_ArenaMatchComplete. The result is set to eRESULT.LOSS and objMsg is then sent.
		CS_ArenaMatchComplete msg = (CS_ArenaMatchComplete)objMsg;
		msg.result = (int)eRESULT.LOSS;

		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(objMsg);
	}
	#endregion
	
	#region 기상관련
	public int GetWeatherSkillId(eWEATHER eWeather)
	{
		// The eWEATHER value is used directly as the index, so a value outside 0–5 throws
		// IndexOutOfRangeException.
		return m_arWeatherSkillList[(int)eWeather];
	}

	public int GetWeatherImmunitySkillId(eWEATHER eWeather)
	{
		return m_arWeatherImmunitySkillList[(int)eWeather];
	}

	// 해당 캐릭터가 eWeather 면역을 가지고 있는지 확인
	public bool IsWeatherImmunity(Character CharacterData, eWEATHER eWeather)
	{
		// NONE never counts as an immunity. Otherwise each entry in the character's immunity list
		// is cast to eWEATHER and compared.
		if (eWeather == eWEATHER.NONE)
			return false;

		foreach (var iter in CharacterData.Ch_Weather_immunes)
		{
			if (eWeather == (eWEATHER)iter)
				return true;
		}

		return false;
	}
	#endregion	// 기상관련

}
