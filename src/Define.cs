/// <summary>
/// Indexes 0 and 1 match eCARDPLAYERINDEX, and PLAYER_MAX is 2. That makes it usable as an array
/// length for per-side data.
/// </summary>
public enum ePLAYER
{
	PLAYER_USER = 0x00,
	PLAYER_RIVAL,
	PLAYER_MAX,
}

/// <summary>
/// Mirrors ePLAYER member for member. IDX_MAX is also 2.
/// </summary>
public enum eCARDPLAYERINDEX
{
	IDX_USER = 0x00,
	IDX_RIVAL,
	IDX_MAX,
}

/// <summary>
/// MAX is 3, which can serve as a count of the three results.
/// </summary>
public enum eRESULT_ELEMENT
{
	WIN = 0x00,
	DRAW,
	LOSE,
	MAX,
}

//스킬 효과 종류
public enum eRTSKEFFECT
{
	/// <summary>
	/// The explicit 0 to 8 values are what the comment numbers beside each member refer to, so
	/// reordering members would change the stored effect ids.
	/// </summary>
	SK_RT_Eff_IncHP	= 0,		//0 : 체력 증가
	SK_RT_Eff_IncRateHP	= 1,		//1: 체력 비율 증가
	SK_RT_Eff_IncATB	= 2,		//2: 공격력 증가
	SK_RT_Eff_DecATB	= 3,		//3: 공격력 감소 (디버프)
	SK_RT_Eff_OrganicDamage	= 4,	//4: 지속 피해 (디버프)
	SK_RT_Eff_OrganicRecovery	= 5,//5: 지속 회복
	SK_RT_Eff_IncRateSpirits	= 6,//6: 정신력 비율증가
	SK_RT_Eff_DecRateSpirits	= 7, //7: 정신력 비율감소 (디버프)
	SK_RT_Eff_DecRateHP = 8, //8: 체력 비율 감소 (디버프)
};

//공격
public enum eATTACKSTATUS
{
	ATTACK = 0x00,
	STEAL,
	ATTACKED,
	STOLEN,
	COUNTERWIN,
	COUNTERLOSE,
	MAX,
}

enum eSTART_BATTLE_DIRECTING_TYPE
{
	BATTLE_DIRECTING_BATTLECARD_RETAKE = 0,
	BATTLE_DIRECTING_SKILLCARD_ACTION,
	BATTLE_DIRECTING_FORMATION_END,

	/// <summary>
	/// Evaluates to 2 - 0 = 2.
	/// </summary>
	BATTLE_DIRECTING_MAX_TYPE = BATTLE_DIRECTING_FORMATION_END - BATTLE_DIRECTING_BATTLECARD_RETAKE
};

//전투창 세팅 방식
public enum eSTART_BATTLE_DIRECTING
{
	DIRECTING_NONE					= 0x00,
	/// <summary>
	/// 1 &lt;&lt; 0 = 1.
	/// </summary>
	DIRECTING_BATTLECARD_RETAKE		= 1<< (int)eSTART_BATTLE_DIRECTING_TYPE.BATTLE_DIRECTING_BATTLECARD_RETAKE,		//전투일 때 수동 선수가 있을 경우
	/// <summary>
	/// 1 &lt;&lt; 1 = 2.
	/// </summary>
	DIRECTING_SKILLCARD_ACTION		= 1<< (int)eSTART_BATTLE_DIRECTING_TYPE.BATTLE_DIRECTING_SKILLCARD_ACTION,		//스킬카드가 있을 경우
	/// <summary>
	/// 1 &lt;&lt; 2 = 4. Adding a type in eSTART_BATTLE_DIRECTING_TYPE needs a matching shifted
	/// flag here.
	/// </summary>
	DIRECTING_FORMATION_END			= 1<< (int)eSTART_BATTLE_DIRECTING_TYPE.BATTLE_DIRECTING_FORMATION_END,			//선수 포메이션이 바뀌었을 경우
}

/// <summary>
/// Ordinals 0 to 3 in field order FW, MF, DF, GK. MAX_POS is 4.
/// </summary>
public enum eBATTLEPLAY_POSITION
{
	POS_FW = 0x00,
	POS_MF,
	POS_DF,
	POS_GK,
	MAX_POS,
}

public enum eBATTLELOG
{
	LOG_Critical = 0x00,
	LOG_Counter,
	LOG_ElementBonus,
	LOG_ShootChance,
	LOG_GKDown,
	LOG_SkillPassive,
	LOG_SkillActive,
	LOG_SkillItem,
}

public enum eBATTLESWFSTATE
{
	SWF_NORMAL = 0x00,
	SWF_SHOOT,
	SWF_GOAL,
	SWF_FIGHT,
	SWF_LONGPASS,
	SWF_MIDDLESHOOT,
}

public enum eFIGHTPOINT
{
	NOTHING = 0x00,
	EXCEED,
	DOMINATE,
	STRATEGY,
}

public enum eBBSListType
{
	ODD = 0x00,
	EVEN,
}

//게시글 타입.
public enum eBBSDataType
{
	BEST = 0x00,    // 베스트 게시글
	NORM,           // 일반 게시글
	MORE,           // 일반 게시글이 더 있다.
	NOMORE,         // 일반 게시글이 없다.
}

/// <summary>
/// The underlying values are positional (ko = 0 through xu = 7). Inserting a language shifts every
/// later one.
/// </summary>
public enum eLanguage
{
	ko		= 0x00,
	en,
	fr,
	de,
	ja,
	zh_CN,
	zh_TW,
	xu,
}

//서버연결 주소
public enum eCONNECTURL
{
	Default = 0x00,
	AKAMAI,
	ALIYUN,
	MAX,
}

public enum eNORMALMATCH
{
	NOTHING = 0x00,
	PROGRESS,
	COMPLETE,
	DISABLE,
	MAX,
}

/// <summary>
/// ALL is 3, which equals KOREA | GLOBAL (1 | 2). A test with &amp; against either bit matches ALL.
/// </summary>
public enum eSCHEDULE_SERVER
{
	NONE = 0,
	KOREA = 1,
	GLOBAL = 2,
	ALL = 3	// 한국, 글로벌
}

///컨텐츠 스케줄
public enum eSCHEDULE
{
	NONE = 0,
	PENGUIN = 1,    // 펭귄 펀치 이벤트
	DAYOFWEEK = 2,  // (상점) 요일
	RIVAL = 3,      // 라이벌 팀 경기
	BOSS = 4,       // 보스팀 경기
	SPECIALMATERIAL = 5,    // (강화) 특정 재료 2배
	EVENT = 6,      // Event
	
	/// <summary>
	/// Jumps to 100, so values 7 to 99 are not members.
	/// </summary>
	GOLDSALE = 100,	// 골드판매
}

public enum eMAINPAGE
{
	BATTLE = 0,
	MAIN,
	MANAGE,
	MAX,
};

/// <summary>
/// Starts at 1, so TRA = 1 and MAT = 2, and default(eMatchType) = 0 is not a named member.
/// </summary>
public enum eMatchType
{
	TRA = 0x01,
	MAT,
	ColosseumMatch,
}

public enum eManagerType
{
	MAIN = 0x00,
	SUB,
}

public enum eSELECT_BATTLECARD
{
	NOTHING = 0x00,
	MAIN,
	SUB,
	BACKUP,
	AUTOBACKUP_READY,
	ROTATE,
	AIBACKUP,
	AIMAIN,
	AISUB,
}

//전투창에서 선수(백업) 상태.
public enum eCARD_STATE
{
	STATE_UNSELECT  = 0x00,
	STATE_SELECT_MAIN,
	STATE_SELECT_SUB,
	STATE_SELECT_BACKUP,	//교체입장.
	STATE_ROTATE_BACKUP,	//교체완.
	STATE_AUTO_BACKUP_READY,
	STATE_AUTO_BACK,
	STATE_AI_BACKUP,
	STATE_AI_MAIN,
	STATE_AI_SUB,
}

// IOS에서 서버 결과값 저장용
public enum eTransactionState
{
	NONE,
	BUY,
	COMPLETE,
}

/// <summary>
/// Values 1 to 5 equal those of eChElement, so the two can be cast between for those members. 6 and
/// 7 exist only here.
/// </summary>
public enum eColElement
{
	fire			= 1,
	electric		= 2,	
	wind			= 3,
	light			= 4,
	darkness		= 5,
	special			= 6,
	spiritstone		= 7,
}

public enum eCOLOSSEUM
{
	NORMAL = 0x00,	//경기장
	CHAMPION,		//챔피언스
	MAX,
}

public enum ePROFILE
{
	GOLD	= 0,
	HONOR,
	MATCH,
	RAID,
	MISSION,
	S_MISSION,
	CARD,
	MANAGER,
	SUPER_RARE,
	LEAGUE,
	CHALLENGE,
	COLO_HIGH_MATCH,
	COLO_HIGH_SCORE,
	INTERATION_RANKING,
	INTERATION_BESTSCORE,
	INTERATION_TOURNAMENT,
	ARENA_WIN_COUNT,
	ARENA_MAX_WIN_COUNT,
	ARENA_GOLD,
	ARENA_GP,
	INTERATION_BESTLEAGUE,
	COLLECTION_RATE,

	PROFILE_MAX,
}

// 개인전 티어
public enum ePVPLEAGUE
{
	BRONZE = 0x00,
	SILVER,
	GOLD,
	PLATINUM,
	DIAMOND,
	CHAMPIONS,
	GALAXY,

	MAX,
}

/// <summary>
/// STEP16 = 0 down to STE1 = 4, in bracket order. MAX is 5.
/// </summary>
public enum ePVPLEAGUESTEP
{
	STEP16 = 0x00,
	STEP8,
	STEP4,
	STEP2,
	STE1,

	MAX,
}

// 개인전 컨텐츠 종류
public enum ePVPTYPE
{
	ARENA = 0x00,
	LEAGUE,

	MAX,
}

//튜토리얼 보상구분
public enum eRewardType : byte
{
	NONE = 0,
	GOLD,
	CASH,
	CARD,   // 일반 카드
	FP,
	ST,
	GP,
	EXP,
	BP,
	TICKET,
	ITEM,		// 강화의 돌
	CARDBOX,	// Legend 카드박스
	ITEMBOX,	// 강화의 돌 랜덤박스박스
	BUFF,		// 버프
	
	/// <summary>
	/// Explicitly 20. Values 13 to 19 are not members, and MAX therefore becomes 22 rather than a
	/// count of the members.
	/// </summary>
	EVENTBOX = 20,	// 선수 교체권 박스
	VSTONE = 21,	// 바우처
	
	MAX,
};

/// <summary>
/// Not interchangeable with eMissionType by cast. The first entries differ, so GETGP is 8 here but
/// 6 there.
/// </summary>
public enum eCMISSION_TYPE
{
	CWIN = 0x00,
	CGOAL,
	CGOAL2,
	CCARD1,
	CCARD2,
	CSCORE,
	CFP,
	CMATCH,
	GETGP,
	GCHF,
	GCHS,
	GCHF2,
	GCHS3,
	GCHF3,
	GCHS4,
	GCHF4,
	GCHS5,
	ENCCO,
	GETGD,
	MATHC,
	MATHF,
	RNKUP,
	SCOUT,
	MATMC,
	MATSC,
	EVLCO,
	COLCC,
	COLHM,
	COLGP,
	ACTF,
	GETR3,
	SPEED,
	MSKU,
	GETFP,
	TMATC,
	GETCR,
	MATNC,
	PVPRATE,
	PVPWIN,
	PVPTWIN,
	PVPGRAD,
	PVPGD,
	ITENC,
	ITSEL,
	ITGET,
	ITGETF,
	ITEVOL,
	MSCORE,	// 미션 추가.
	
	ARNWIN,				// 아레나 승리
	ARNWIN2,			// 아레나 연승
	
	PLAYSTORY,	// 스토리 플레이
	PLAYHARD,	// 하드 플레이
	PLAYSPACE,	// 스페이스 플레이
	PLAYGALAXY,	// 은하대전 플레이
	PLAYCOLO,	// 경기장 플레이
	
	DAILYCLEAR,	// 일일이벤트 클리어
	
	CHAMPWIN,	// 챔피언스 리그 현재 시즌 X회차 이상 수상
	CHAMPLOSE,	// 챔피언스 리그 현재 시즌 X회차 이상 순위 경기에서 패배
	PLAYCHAMP,	// 챔피언스 리그 현재 시즌 X회차 이상 순위 경기 플레이
	
	MAX,
}
// 메일 읽음 처리
public enum eMailSealState : byte
{
	NEW = 0,	// 새로운
	READ,		// 읽음 (첨부파일 없음)
	READ_AND_GET, // 읽음 (첨부파일 있고 받음)
	DELETE,		// 삭제
}

public enum eMission
{
	MISSION = 0x00,
	CMISSION,
	SMISSION,
	SMISSION_SEASON,

	MAX,
}

/// <summary>
/// NONE is -1, so the first real mission type is 0. The members from GETGP onward match the names
/// in eCMISSION_TYPE but sit 2 lower.
/// </summary>
public enum eMissionType
{
	NONE	= -1,
	GOAL	= 0,
	GOAL2,
	WIN,
	WIN2,
	NOLOSE,
	SCORE,
	GETGP,
	GCHF,
	GCHS,
	GCHF2,
	GCHS3,
	GCHF3,
	GCHS4,
	GCHF4,
	GCHS5,
	ENCCO,
	GETGD,
	MATHC,
	MATHF,
	RNKUP,  //순위 상승.
	SCOUT,
	MATMC,
	MATSC,
	EVLCO,
	COLCC,
	COLHM,
	COLGP,
	ACTF,
	GETR3,
	SPEED,
	MSKU,
	GETFP,
	TMATC,
	GETCR,
	MATNC,
	PVPRATE,
	PVPWIN,
	PVPTWIN,
	PVPGRAD,
	PVPGD,
	ITENC,
	ITSEL,
	ITGET,
	ITGETF,
	ITEVOL,
	MSCORE,
	
	ARNWIN,
	ARNWIN2,
	
	PLAYSTORY,	// 스토리 플레이
	PLAYHARD,	// 하드 플레이
	PLAYSPACE,	// 스페이스 플레이
	PLAYGALAXY,	// 은하대전 플레이
	PLAYCOLO,	// 경기장 플레이
	
	DAILYCLEAR,	// 일일이벤트 클리어 
	
	CHAMPWIN,	// 챔피언스 리그 현재 시즌 X회차 이상 수상
	CHAMPLOSE,	// 챔피언스 리그 현재 시즌 X회차 이상 순위 경기에서 패배
	PLAYCHAMP,	// 챔피언스 리그 현재 시즌 X회차 이상 순위 경기 플레이
	
	MAX,
}

public enum eMissionStatus
{
	PROGRESS = 0x00,
	COMPLTE,
	COMPLTE_RECEIVE,

	MAX,
}

/// <summary>
/// Its values differ from eRewardType (for example, BP is 1 here and 8 there), so converting
/// between them needs a mapping, not a cast.
/// </summary>
public enum eMissionRewardType
{
	NONE = -1,
	GOLD = 0x00,
	BP,
	CRY,
	CARD,
	EXP,
	GP,
	FP,
	TICKET,
	ITEM,
	CARDBOX,
	ITEMBOX,
	ST,
	PVPGLOBE,	// 글로브
	BUFF,
	EVENTBOX,
	VSTONE,
	MAX,
}

public enum eCHAPTER
{
	NOTHING = 0,
	FREE,
	NORMAL,
	SPECIAL,
	ALLSTAR,
	COLOSSEUM,
	LEAGUE,
	ARENA,
	MAX,
}

/// <summary>
/// NOTHING is -1, so NORMAL takes 0 and MAX is 5.
/// </summary>
public enum eCONTENT
{
	NOTHING = -1,	// 물건 획득 시
	NORMAL = 0,	// 스토리 경기
	SPECIAL,	// 스페이스 경기
	COLOSSEUM,	// 경기장 경기
	PVP,		// 라이벌전
	ALLSTAR,	// 올스타전
	MAX,
	TUTORIAL,	// named by BattlePlayManager; no match is of this content
}

public enum eDEFAULTCARD
{
	NOTHING = 0,
	MAN,
	WOMAN,
	MAX,
}

public enum ePASSIVETYPE
{
	NONE = 0x00,
	STRENGTHEN,
	SUPPORT,
	DEBUFF,
	MAX,
}

public enum eChSortType
{
	PLAYER = 1,
	MANAGER,
	SPECIAL_CARD,
}

// 카드 인벤 덱 타입
public enum eINVENCARD_OWN
{
	USER = 0x00,
	FRIEND,
	RIVAL,
}

public enum eASSETSHADER
{
	NONE = 0,
	WHITE,
	BLACK,
	BLUR,
	MAX,
}

public enum eChatType
{
	SYSTEM = 0x00,
	NORMAL,
	CLUB,
}

public enum eChatSystemType
{
	CHANNEL_ENTER = 0x00,
	NOTICE,
	GET,
	CLEAR,
}
