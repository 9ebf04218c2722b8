/// <summary>
/// Constant sets for scene-card effects, skill conditions, effects and targets, shop pages, battle
/// states, tutorial steps, screens and servers. The file holds only enum declarations and no
/// behavior. Where an enum ends in a member named MAX (or TT_MAX, STATE_MAX) and its values run up
/// by one from 0, that last member equals the number of members from 0 below it. For example,
/// eSE_BGTYPE runs NONE=0 to WHITE=4, so MAX=5. In eSHOPPAGE, NOTHING=-1 sits below 0 and is not
/// counted, so MAX=3 there.
/// </summary>
public enum eSE_BGTYPE
{
	NONE = 0,
	DARK = 1,
	LIGHT = 2,
	BLACK = 3,
	WHITE = 4,
	MAX = 5,
}

/// <summary>
/// BLACK and WHITE carry different numbers here (1, 2) than in eSE_BGTYPE (3, 4), so casting an int
/// from one enum to the other swaps colors. Match them by name instead.
/// </summary>
public enum eSE_SCENECARD_COLOR
{
	NONE = 0,
	BLACK = 1,
	WHITE = 2,
	ALPHA = 3,
	DARK = 4,
	MAX = 5,
}

public enum eSE_SCENECARD_EFFECT
{
	NONE = 0,
	HIT1 = 1,
	HIT2 = 2,
	CHAOS = 3,
	SWEAT = 4,
	HEART = 5,
	NOTE = 6,
	MAX = 7,
}

/// <summary>
/// Each "in" effect has an odd value and its matching "out" effect the next even value: FADEIN=1
/// and FADEOUT=2, SLIDEIN_LEFT=3 and SLIDEOUT_LEFT=4, SLIDEIN_RIGHT=5 and SLIDEOUT_RIGHT=6.
/// </summary>
public enum eSE_SCENECARD_FX
{
	NONE = 0,
	FADEIN = 1,
	FADEOUT = 2,
	SLIDEIN_LEFT = 3,
	SLIDEOUT_LEFT = 4,
	SLIDEIN_RIGHT = 5,
	SLIDEOUT_RIGHT = 6,
	MAX = 7,
}

/// <summary>
/// There is no NONE member and LEFT is 0, so a field of this type that is never assigned reads as
/// LEFT. The other scene-card enums default to NONE instead.
/// </summary>
public enum eSE_SCENECARD_POS
{
	LEFT = 0,
	RIGHT = 1,
	CENTER = 2,
	MAX = 3,
}

public enum eSE_SCENECARD_SHAKE
{
	NONE = 0,
	SHAKE1 = 1,
	SHAKE2 = 2,
	SHAKE3 = 3,
	MAX = 4,
}

public enum eSE_SCENEEFFECT
{
	NONE = 0,
	SHAKE = 1,
	FORCE = 2,
	MAX = 3,
}

/// <summary>
/// Only two real members, START=0 and END=1, so MAX=2 is their count.
/// </summary>
public enum eSE_TIME
{
	START = 0,
	END = 1,
	MAX = 2,
}

/// <summary>
/// NOTHING is set to -1 so that the real pages start at 0. As a result default(eSHOPPAGE) is CASH,
/// not NOTHING, and a field meant to start empty must be assigned NOTHING explicitly.
/// </summary>
public enum eSHOPPAGE
{
	NOTHING = -1,
	CASH,
	GOLD,
	MATCH,
	MAX,
}

/// <summary>
/// Every value is written out and runs without a gap from 0 to 58, so reordering members changes no
/// number. SK_Con_Temp36 to SK_Con_Temp40 hold the numbers 36 to 40, which keeps SK_Con_ActiveSteal
/// at 41.
/// </summary>
public enum eSKCONDITION
{
	NOTHING = 0,
    
	SK_Con_Act_Valid = 1,

	SK_Con_Passive = 2,
	SK_Con_Ace_OverHP = 3,
	SK_Con_Ace_UnderHP = 4,
	
	SK_Con_Ace_Fire = 5,
	SK_Con_Ace_Electric = 6,
	SK_Con_Ace_Wind = 7,
	SK_Con_Ace_Light = 8,
	SK_Con_Ace_Dark = 9,
	SK_Con_Ace_AllElement = 10,

	SK_Con_Ace_TypePHY = 11,
	SK_Con_Ace_TypeABI = 12,
	SK_Con_Ace_TypeSPD = 13,
	SK_Con_Ace_TypeINT = 14,
	SK_Con_Ace_TypeBAL = 15,
	SK_Con_Ace_TypeSUP = 16,
	SK_Con_Ace_TypeALL = 17,
	SK_Con_Ace_AllTypeElement = 18,

	SK_Con_CriticalAttack = 19,
	SK_Con_CounterAttack = 20,
	SK_Con_Steal = 21,
	SK_Con_Attack = 22,
	SK_Con_Shoot = 23,
	SK_Con_Pass = 24,

	SK_Con_StartBonusATB = 25,
	SK_Con_FeedBack1 = 26,
	SK_Con_FeedBack2 = 27,
	SK_Con_EnableActiveSkill = 28,
	SK_Con_HaveDebuff = 29,
	SK_Con_AtAttackToMe = 30,
	SK_Con_AtAttackToYou = 31,
	SK_Con_AtAttackedToMe = 32,
	SK_Con_AtAttackedToYou = 33,
	SK_Con_AtYouDie = 34,
	SK_Con_SuccessAttack = 35,

	SK_Con_Temp36 = 36,
	SK_Con_Temp37 = 37,
	SK_Con_Temp38 = 38,
	SK_Con_Temp39 = 39,
	SK_Con_Temp40 = 40,

	SK_Con_ActiveSteal = 41,
	SK_Con_ActiveAttack = 42,
	SK_Con_ActiveShoot = 43,
	SK_Con_ActivePass = 44,
	SK_Con_ActiveLongPass = 45,

	SK_Con_BallOwnCard = 46,
	SK_Con_ActiveKeeperGuard = 47,
	SK_Con_ActiveCountMaintain = 48,
	SK_Con_AtAttack = 49,
	SK_Con_AtAttacked = 50,
	SK_Con_AttackedByAttack = 51,
	SK_Con_AttackedBySteal = 52,
	SK_Con_ActiveCountExecute = 53,
	SK_Con_AtBlock = 54,
	SK_Con_AtAction = 55,
	SK_Con_ActiveMiddleShoot = 56,
    SK_Con_IncByTick = 57,
	/// <summary>
	/// Named by BattleSkillManager.IsActiveIncHPSkill; no skill of the table has this condition.
	/// </summary>
	SK_Con_AtOnlyTurn = 58,
}

/// <summary>
/// Values are written out and have gaps. No member has 15 or 76, and after 106 the numbering jumps
/// to 1101. An int cast into a gap, such as (eSKEFFECT)15, still compiles, but it matches no name
/// and Enum.IsDefined returns false for it.
/// </summary>
public enum eSKEFFECT
{
	NOTHING = 0,

	SK_Eff_IncHP = 1,
	SK_Eff_IncRateHP = 2,
	SK_Eff_IncAtk = 3,
	SK_Eff_IncRateAtk = 4,
	SK_Eff_DecAtk = 5,
	SK_Eff_DecRateAtk = 6,
	SK_Eff_IncDef = 7,
	SK_Eff_IncRateDef = 8,
	SK_Eff_DecDef = 9,
	SK_Eff_DecRateDef = 10,
	SK_Eff_DecRateDamageToMe = 11,
	SK_Eff_IncRateDamageToYou = 12,
	SK_Eff_RecoveryHPByDamage = 13,
	SK_Eff_PlusCritical = 14,

	/// <summary>
	/// The value 15, between SK_Eff_PlusCritical=14 and this member, is left unused.
	/// </summary>
	SK_Eff_IncRateMental = 16,
	SK_Eff_DecRateMental = 17,
	SK_Eff_IncRateBallOwn = 18,
	SK_Eff_DecRateBallOwn = 19,
	SK_Eff_IncRateActionSpeed = 20,
	SK_Eff_DecRateActionSpeed = 21,
	SK_Eff_IncRateCriticalChance = 22,
	SK_Eff_DecRateCriticalChance = 23,
	SK_Eff_IncRateCounterChance = 24,
	SK_Eff_DecRateCounterChance = 25,
	SK_Eff_IncRateATB = 26,
	SK_Eff_DecRateATB = 27,
	SK_Eff_IncRateSpirits = 28,
	SK_Eff_DecRateSpirits = 29,
	SK_Eff_IncRateMaxHP = 30,
	SK_Eff_DecRateMaxHP = 31,
	SK_Eff_IncRatePenetration = 32,
	SK_Eff_IncRateCounterResist = 33,
	SK_Eff_IncRateCriticalResist = 34,
    SK_Eff_AddIncRateATKToGK = 35,

    SK_Eff_Temp36 = 36,
    SK_Eff_Temp37 = 37,
    SK_Eff_Temp38 = 38,

	SK_Eff_OneMoreAction = 39,
    SK_Eff_Temp40 = 40,
	SK_Eff_BlackOut = 41,
	SK_Eff_Over2IncRateATK = 42,
	SK_Eff_Over2IncRateATB = 43,

    SK_Eff_IncATKByRatePASS = 44,
    SK_Eff_IncATKByRateTEC = 45,
	SK_Eff_Temp46 = 46,

	SK_Eff_DecRateDamageRedElement = 47,
	SK_Eff_DecRateDamageBlueElement = 48,
	SK_Eff_DecRateDamageGreenElement = 49,
	SK_Eff_DecRateDamageYellowElement = 50,
	SK_Eff_DecRateDamagePurpleElement = 51,

	SK_Eff_IncRatePass = 52,
	SK_Eff_DecRatePass = 53,
	SK_Eff_IncRateSteal = 54,
	SK_Eff_DecRateSteal = 55,
	SK_Eff_IncRateByPassEffect = 56,
	SK_Eff_IncRateAtkSteal = 57,
	SK_Eff_DecRateAtkSteal = 58,
	SK_Eff_MinATB = 59,

	SK_Eff_IncSpd = 60,
	SK_Eff_DecSpd = 61,
	SK_Eff_IncMaxHP = 62,
	SK_Eff_DecMaxHP = 63,
	SK_Eff_IncPass = 64,
	SK_Eff_DecPass = 65,
	SK_Eff_IncSteal = 66,
	SK_Eff_DecSteal = 67,
	SK_Eff_IncAtkSteal = 68,
	SK_Eff_DecAtkSteal = 69,

	SK_Eff_PerPersonDecRateDamage = 70,
	SK_Eff_IncRateDamageRedElement = 71,
	SK_Eff_IncRateDamageBlueElement = 72,
	SK_Eff_IncRateDamageGreenElement = 73,
	SK_Eff_IncRateDamageYellowElement = 74,
	SK_Eff_IncRateDamagePurpleElement = 75,

    /// <summary>
    /// The value 76 is skipped between SK_Eff_IncRateDamagePurpleElement=75 and this member.
    /// </summary>
    SK_Eff_IncRateALLAbility = 77,
    SK_Eff_DecRateALLAbility = 78,

	SK_Eff_DecHP = 79,
	SK_Eff_DecRateHP = 80,
	SK_Eff_IncRateAtkStealEveryHPDec = 81,
	SK_Eff_IncRateAtkStealEveryHP = 82,
	SK_Eff_IncAtkStealEverySpd = 83,
	SK_Eff_IncRateCriticalEverySpd = 84,
	SK_Eff_IncAtkStealEveryDef = 85,
	SK_Eff_IncAtkStealEveryMaxHP = 86,

	SK_Eff_AbsorbSpirits = 87,
	SK_Eff_AbsorbHP = 88,
	SK_Eff_AbsorbRateHP = 89,
	SK_Eff_AbsorbRateATB = 90,
	SK_Eff_AbsorbRateATK = 91,

	SK_Eff_IncRateDamageToMe = 92,
	SK_Eff_DecRateByPassEffect = 93,
	SK_Eff_DecRatePenetration = 94,
	SK_Eff_DecRateCounterResist = 95,
	SK_Eff_DecRateCriticalResist = 96,

	SK_Eff_IncRateReceiveHP = 97,
	SK_Eff_DecRateReceiveHP = 98,
	SK_Eff_IncRateStrengthenType = 99,
	SK_Eff_DecRateStrengthenType = 100,
	SK_Eff_IncRateSupportType = 101,
	SK_Eff_DecRateSupportType = 102,
	SK_Eff_IncRateDebuffType = 103,
	SK_Eff_DecRateDebuffType = 104,
	SK_Eff_WeatherImmunity = 105,
	SK_Eff_IncRateNeedSpirits = 106,

	/// <summary>
	/// From here the values move to a separate range starting at 1101, with further gaps (1104 to
	/// 1120, 1122, 1127 to 1132, 1136 to 1150).
	/// </summary>
	SK_Eff_GainGold = 1101,
	SK_Eff_GainBP = 1102,
	SK_Eff_GainST = 1103,
	
	SK_Eff_IncGainExp = 1121,

	SK_Eff_IncAllPow = 1123,
	SK_Eff_IncAllTec = 1124,
	SK_Eff_IncAllPhy = 1125,
	SK_Eff_IncAllSpd = 1126,

	SK_Eff_IncSellGoldPrice = 1133,
	SK_Eff_DecEnchantPrice = 1134,
	SK_Eff_IncEnchantExp = 1135,

	SK_Eff_AddBattleTime = 1151,
	SK_Eff_IncRateKickOffWin = 1152,
	SK_Eff_IncRateKickOffLose = 1153,
}

/// <summary>
/// NOTHING=0 is the default, so an unassigned timing reads as NOTHING rather than PREV_FIGHT or
/// NEXT_FIGHT.
/// </summary>
public enum eSKEFF_TIME
{
	NOTHING = 0,
	PREV_FIGHT = 1,
	NEXT_FIGHT = 2,
}

/// <summary>
/// The values follow declaration order: FW=0, MF=1, DF=2, GK=3 (the formation screen's goalkeeper row,
/// which shows its effects at DF). MAX=4 is the count, also the most cards of a row.
/// </summary>
public enum eSKILL_EFF_POS
{
	FW,
	MF,
	DF,
	GK,
	MAX,
}
 
/// <summary>
/// SK_Tar_All=15 is the highest target, and MAX=16 is one above it.
/// </summary>
public enum eSKTARGET
{
	NOTHING = 0,
	
	SK_Tar_Me = 1,

	SK_Tar_MyTeam = 2,
	SK_Tar_YourTeam = 3,

	SK_Tar_OurOne = 4,
	SK_Tar_YourOne = 5,

	SK_Tar_Owner = 6,
	SK_Tar_Enemy = 7,

	SK_Tar_EnemyTarget = 8,
	SK_Tar_OwnerTarget = 9,

	SK_Tar_TargetList = 10,

	SK_Tar_AliveMyTeam = 11,
	SK_Tar_AliveYourTeam = 12,

	SK_Tar_AliveAllMyTeam = 13,
	SK_Tar_AliveAllYourTeam = 14,

	SK_Tar_All = 15,

	MAX = 16,
}

/// <summary>
/// No values are written, so DAILY=0 through QUEST=7, and MAX=8 is the chapter count. Adding a
/// chapter before QUEST shifts QUEST and MAX.
/// </summary>
public enum eSPECIALCHAPTER
{
	DAILY,
	EVENT,
	BOSS,
	RIVAL,
	LIMIT,
	EXP,
	SPECIAL,
    QUEST, 
	MAX,
}

/// <summary>
/// NOTHING=0 makes an unset result read as neither win, draw nor lose.
/// </summary>
public enum eSTAGERESULT
{
	NOTHING = 0,
	WIN = 1,
	DRAW = 2,
	LOSE = 3,
}

/// <summary>
/// Only STATE_INIT is given a number. The rest count up by one, so STATE_FIGHT=4, STATE_SHOOT=9,
/// STATE_TIMEOVER=16 and STATE_MAX=17. An insertion anywhere shifts every later state.
/// </summary>
public enum eSTATE_BATTLESCENE
{
	STATE_INIT = 0,
	STATE_INTRO,
	STATE_START,
	STATE_WAIT,
	STATE_FIGHT,
	STATE_TURNSTART,
	STATE_TURNEND,
	STATE_LINEMOVE,
	STATE_LINEMOVEEND,
	STATE_SHOOT,
	STATE_GOAL,
	STATE_GOALEND,
	STATE_GOALFAIL,
	STATE_STAGEEND,
	STATE_LONGPASSMOVE,
	STATE_LONGPASSMOVEEND,
	STATE_TIMEOVER,
	STATE_MAX,
}

/// <summary>
/// MAIL is pinned to 1 and the rest follow by one, ending at PACKAGE_1YEAR=21. There is no MAX
/// member to count them.
/// </summary>
public enum eSUBSCENE
{
	NONE = 0,
	MAIL = 1,
	COLLECTION,
	TRANSFER_MARKET,
	FRIEND,
	PROFILE,
	SPONSOR,
	MANAGEMENT,
	MANAGEMENT_SELECTION,
	ALLSTAR,
	CARDMANAGE,
	GACHA,
	TEAM_PREVIEW,
	PURCHASE_PACKAGE,
	PACKAGE_BONUS,
	PACKAGE_MONTHLY,
	PACKAGE_DAILY,
	PVP,
	SPECIAL_SCHEDULE,
	MATCHINFO,
	VIP_STORE,
	PACKAGE_1YEAR,
}

/// <summary>
/// 샌드박스에서 쓰이는 서버 고유 식별자들의 enum입니다.
/// </summary>
public enum eServer
{
	/// <summary>
	/// The numbers are written out, so reordering the members leaves each server's value unchanged.
	/// </summary>
	live_ko		= 0,
	live_global	= 1,
	dev_ko		= 2,
	dev_global	= 3,
	review		= 4,
	custom_1	= 5
}

/// <summary>
/// Implicit values run from ST=0 to FRIEND=6. They differ from eSHOPPAGE: CASH is 2 here but 0
/// there, and GOLD is 4 here but 1 there. An int cast between the two enums therefore lands on the
/// wrong page.
/// </summary>
public enum eShopCategory
{
	ST,
	BP,
	CASH,
	MATCH,
	GOLD,
	INVENTORY,
	FRIEND
}

/// <summary>
/// Because ALL=0 comes first, FW=1, MF=2, DF=3 and GK=4. Each is one above the same position in
/// eSKILL_EFF_POS (FW=0 to GK=3), so converting between them needs a shift of one.
/// </summary>
public enum eSkConditionPos
{
	ALL,
	FW,
	MF,
	DF,
	GK,
	SP,
	TR,
	CT
}

/// <summary>
/// Values start at 1, so default(eSkType), which is 0, has no name.
/// </summary>
public enum eSkType
{
	active = 1,
	passive = 2,
	ace = 3,
	item = 4,
	weather = 5,
	job = 6,
	love = 7, 
}

/// <summary>
/// Values do not follow declaration order: legend=1, unique_stone=2 and star5=3. No member is 0.
/// </summary>
public enum eSlCategory
{
	legend = 1,
	star5 = 3,
	unique_stone = 2,
}

public enum eSlCategoryType
{
	character,
	item,
}

/// <summary>
/// Starts at 1 with no zero member. COMMON=1, RARE=2 and UNIQUE=3 rise together, so numeric
/// comparison orders them.
/// </summary>
public enum eSpiritRare
{
	COMMON = 1,
	RARE = 2,
	UNIQUE = 3,
}

/// <summary>
/// D=0 up to SSS=8, so a higher rank always has the higher value and MAX=9 is the rank count.
/// </summary>
public enum eTEAMRANK
{
	D = 0,
	C,
	B,
	A,
	AA,
	AAA,
	S,
	SS,
	SSS,
	MAX,
}

/// <summary>
/// The values count up from 0 in declaration order, so TT_SkipStepEnd is 25 and TT_MAX is 28.
/// Inserting a type in the middle shifts every later value.
/// </summary>
public enum eTT_Type
{
	TT_AllDestroy =0,//모두없앤다
	TT_Arrow,//화살표
	TT_BackGray,//뒷배경어둡게
	TT_Save,//기억
	TT_Possible, //튜토리얼 터치만 가능하게함
	TT_DescLeft,//설명(이미지 왼쪽)
	TT_DescRight,//설명(이미지 오른쪽)
	TT_DescImg,//이미지만설명
	TT_Destroy,//사라진다
	TT_ImgInfo,//항상 뜸 정보표시용
	TT_ImgLeft,//왼쪽이미지
	TT_ImgLeftGray,//왼쪽이미지(밝게)
	TT_ImgMoveDestroy,//이미지 사라진다
	TT_ImgRight,//오른쪽이미지
	TT_ImgRightGray,//오른쪽이미지(밝게)
	TT_TouchScreen,//화면터치
	TT_Command_Atk,//커맨드 공격
	TT_Command_Def,//커맨드 수비
	TT_Command_Shoot,//커맨드 슛
	TT_Command_Pass,//커맨드 패스
	TT_Command_Skill,//커맨드 스킬
	TT_CameraShake,//카메라 쉐이크
	TT_KickOffWin,//배틀 아이템 이미지
	TT_Spirits,//배틀 혼석 이미지
	TT_SkipStepStart,//튜토리얼 스킵 시 강제로 스텝을 넘기는 기능의 시작.
	TT_SkipStepEnd,//튜토리얼 스킵 시 강제로 스텝을 넘기는 기능의 끝.
	TT_ManSkip,
	TT_WomanSkip,
	TT_MAX,
}

public enum eTransType
{
	CARD,
	SPIRIT_STONE
}

/// <summary>
/// Implicit values from LOCK=0 to AVAILABLE_EVENT=4, so an unset slot state reads as LOCK.
/// </summary>
public enum eTransferMarketSlotState
{
	LOCK,
	EMPTY,
	AVAILABLE,
	EMPTY_EVENT,
	AVAILABLE_EVENT
}

/// <summary>
/// No values are written, so each step is one above the previous one: NOTHING=0,
/// STEP_CHARACTER_SEL=1, STEP_TALK1=2. Some names are skipped, for example STEP_TALK_2_27,
/// STEP_MATCH11_13, STEP_MATCH_4_12 and STEP_MANAGER2, but the values stay consecutive, so a name's
/// suffix is not its value. Inserting a step shifts every later one.
/// </summary>
public enum eTutorialStep
{
	NOTHING,

	STEP_CHARACTER_SEL,

	STEP_TALK1,
	STEP_TALK2,
	STEP_TALK3,
	STEP_TALK4,
	STEP_TALK5,
	STEP_TALK6,
	STEP_TALK7,
	STEP_TALK8,
	STEP_TALK9,
	STEP_TALK10,

	STEP_TALK11,
	STEP_TALK12,
	STEP_TALK13,
	STEP_TALK14,
	STEP_TALK15,
	STEP_TALK16,
	STEP_TALK17,
	STEP_TALK18,
	STEP_TALK19,
	STEP_TALK20,

	STEP_TALK21,
	STEP_TALK22,
	STEP_TALK23,
	STEP_TALK24,
	STEP_TALK25,
	STEP_TALK26,
	STEP_TALK27,
	STEP_TALK28,
	STEP_TALK29,
	STEP_TALK30,

	STEP_TALK31,
	STEP_TALK32,
	STEP_TALK33,
	STEP_TALK34,
	STEP_TALK35,
	STEP_TALK36,
	STEP_TALK37,
	STEP_TALK38,
	STEP_TALK39,
	STEP_TALK40,

	STEP_TALK41,
	STEP_TALK42,
	STEP_TALK43,
	STEP_TALK44,
	STEP_TALK45,
	STEP_TALK46,
	STEP_TALK47,
	STEP_TALK48,
	STEP_TALK49,
	STEP_TALK50,

	STEP_EVENTMATCH1,
	STEP_EVENTMATCH1_1,
	STEP_EVENTMATCH2,
	STEP_EVENTMATCH2_1,
	STEP_EVENTMATCH2_2,
	STEP_EVENTMATCH3,
	STEP_EVENTMATCH3_1,

	STEP_EVENTMATCH4,
	STEP_EVENTMATCH4_1,
	STEP_EVENTMATCH4_2,
	STEP_EVENTMATCH5,
	STEP_EVENTMATCH5_1,
	STEP_EVENTMATCH5_2,
	STEP_EVENTMATCH5_3,
	STEP_EVENTMATCH6,
	STEP_EVENTMATCH6_1,
	STEP_EVENTMATCH6_2,

	STEP_EVENTMATCH6_3,
	STEP_EVENTMATCH6_4,
	STEP_EVENTMATCH6_5,
	STEP_EVENTMATCH6_6,
	STEP_EVENTMATCH6_7,
	STEP_EVENTMATCH6_8,
	STEP_EVENTMATCH7,

	STEP_TALK_2_1,
	STEP_TALK_2_2,
	STEP_TALK_2_3,
	STEP_TALK_2_4,
	STEP_TALK_2_5,
	STEP_TALK_2_6,
	STEP_TALK_2_7,
	STEP_TALK_2_8,
	STEP_TALK_2_9,
	STEP_TALK_2_10,

	STEP_TALK_2_11,
	STEP_TALK_2_12,
	STEP_TALK_2_13,
	STEP_TALK_2_14,
	STEP_TALK_2_15,
	STEP_TALK_2_16,
	STEP_TALK_2_17,
	STEP_TALK_2_18,
	STEP_TALK_2_19,
	STEP_TALK_2_20,

	STEP_TALK_2_21,
	STEP_TALK_2_22,
	STEP_TALK_2_23,
	STEP_TALK_2_24,
	STEP_TALK_2_25,
	STEP_TALK_2_26,
	/// <summary>
	/// Follows STEP_TALK_2_26 directly, one value higher, even though the names skip 27.
	/// </summary>
	STEP_TALK_2_28,
	STEP_TALK_2_29,
	STEP_TALK_2_32,
	STEP_TALK_2_33,

	STEP_TALK_2_34,
	STEP_TALK_2_35,
	STEP_TALK_2_36,
	STEP_TALK_2_37,
	STEP_TALK_2_38,
	STEP_TALK_2_39,
	STEP_TALK_2_40,
	STEP_TALK_2_41,
	STEP_TALK_2_42,
	STEP_TALK_2_43,
	STEP_TALK_2_44,

	STEP_FORMAION1,
	STEP_FORMAION2,
	STEP_FORMAION3,
	STEP_FORMAION4,
	STEP_FORMAION5,
	STEP_FORMAION6,
	STEP_FORMAION7,
	STEP_FORMAION8,
	STEP_FORMAION9,
	STEP_FORMAION10,

	STEP_FORMAION11,
	STEP_FORMAION12,
	STEP_FORMAION13,
	STEP_FORMAION14,
	STEP_FORMAION15,

    STEP_MATCH1,
	STEP_MATCH2,
	STEP_MATCH3,
	STEP_MATCH4,
	STEP_MATCH5,
	STEP_MATCH6,
	STEP_MATCH6_1,
	STEP_MATCH7,
	STEP_MATCH8,
	STEP_MATCH9,

	STEP_MATCH10,
	STEP_MATCH10_1,
	STEP_MATCH11,
	STEP_MATCH11_1,
	STEP_MATCH11_2,
	STEP_MATCH11_3,
	STEP_MATCH11_4,
	STEP_MATCH11_5,
	STEP_MATCH11_6,
	STEP_MATCH11_7,

	STEP_MATCH11_8,
	STEP_MATCH11_9,
	STEP_MATCH11_10,
	STEP_MATCH11_11,
	STEP_MATCH11_12,
	STEP_MATCH11_14,
	STEP_MATCH11_15,

	STEP_MATCH12,
	STEP_MATCH13,
	STEP_MATCH14,
	STEP_MATCH14_1,
	STEP_MATCH15,


    STEP_ENCHANT1,
    STEP_ENCHANT2,
    STEP_ENCHANT3,
    STEP_ENCHANT4,
    STEP_ENCHANT5,
    STEP_ENCHANT6,
    STEP_ENCHANT7,
    STEP_ENCHANT8,
    STEP_ENCHANT9,
    STEP_ENCHANT10,

    STEP_ENCHANT11,
    STEP_ENCHANT12,
    STEP_ENCHANT13,
    STEP_ENCHANT14,
    STEP_ENCHANT15,

	STEP_MATCH_3_1,
	STEP_MATCH_3_2,
	STEP_MATCH_3_3,
	STEP_MATCH_3_4,
	STEP_MATCH_3_5,
	STEP_MATCH_3_5_1,

	STEP_MATCH_3_6,
	STEP_MATCH_3_7,
	STEP_MATCH_3_8,
	STEP_MATCH_3_8_1,
	STEP_MATCH_3_8_2,
	STEP_MATCH_3_9,

	STEP_MATCH_3_10,
	STEP_MATCH_3_11,
	STEP_MATCH_3_12,
	STEP_MATCH_3_13,

	STEP_MATCH_3_14,
	STEP_MATCH_3_15,
	STEP_MATCH_3_16,
	STEP_MATCH_3_17,
	STEP_MATCH_3_18,

	STEP_MATCH_3_19,

	STEP_ENDMATCH_3_1,
	STEP_ENDMATCH_3_2,
	STEP_ENDMATCH_3_3,
	STEP_ENDMATCH_3_4,
	STEP_ENDMATCH_3_5,
	STEP_ENDMATCH_3_6,
	STEP_ENDMATCH_3_7,
	STEP_ENDMATCH_3_8,

	STEP_MANAGER1,

	/// <summary>
	/// Follows STEP_MANAGER1 directly, so STEP_MANAGER4 is only one value above it.
	/// </summary>
	STEP_MANAGER4,
	STEP_MANAGER5,
	STEP_MANAGER6,
	STEP_MANAGER7,
	STEP_MANAGER7_1,
	STEP_MANAGER8,

	STEP_MANAGER9,
	STEP_MANAGER10,
	STEP_MANAGER11,
	STEP_MANAGER12,

	STEP_MANAGER13,
	STEP_MANAGER14,
	STEP_MANAGER15,
	STEP_MANAGER16,
	STEP_MANAGER17,

	STEP_MANAGER18,
	STEP_MANAGER19,
	STEP_MANAGER20,
	STEP_MANAGER21,

	STEP_MATCH_4_1,
	STEP_MATCH_4_2,
	STEP_MATCH_4_2_1,
	STEP_MATCH_4_3,
	STEP_MATCH_4_4,
	STEP_MATCH_4_5,

	STEP_MATCH_4_6,
	STEP_MATCH_4_6_1,
	STEP_MATCH_4_7,
	STEP_MATCH_4_8,
	STEP_MATCH_4_9,

	STEP_MATCH_4_10,
	STEP_MATCH_4_11,
	STEP_MATCH_4_13,
	STEP_MATCH_4_14,
	STEP_MATCH_4_15,

	STEP_MATCH_4_16,
	STEP_MATCH_4_17,
	STEP_MATCH_4_18,
	STEP_MATCH_4_18_1,
	STEP_MATCH_4_18_2,

	STEP_MATCH_4_19,

	STEP_MISSION1,
	STEP_MISSION2,
	STEP_MISSION3,
	STEP_MISSION4,
	STEP_MISSION5,

	STEP_MISSION6,
	STEP_MISSION7,
	STEP_MISSION8,
	STEP_MISSION9,
	STEP_MISSION10,

	STEP_MISSION11,
	STEP_MISSION12,
	STEP_MISSION13,
	STEP_MISSION14,
	STEP_MISSION15,

	STEP_MISSION16,


	STEP_GACHA1,
	STEP_GACHA2,
	STEP_GACHA3,
	STEP_GACHA4,
	STEP_GACHA5,

	STEP_GACHA6,
	STEP_GACHA7,
	STEP_GACHA8,
	STEP_GACHA8_1,
	STEP_GACHA9,
	STEP_GACHA10,

	STEP_END_TUTORIAL1,
	STEP_END_TUTORIAL2,
	TT_MAX_STEP,//gamesetting.manager.bTutoral = false 로 되어 있으면 튜토리얼 시스템 동작하지 않음
	/// <summary>
	/// Steps of an earlier battle tutorial that BattleAI still checks; they come after TT_MAX_STEP,
	/// so no step of this tutorial reaches them.
	/// </summary>
	BATTLE_018, BATTLE_028, BATTLE_058, BATTLE_061, BATTLE_077, BATTLE_097,
}

/// <summary>
/// Starts at 1 with no zero member, so an unassigned value matches no name.
/// </summary>
public enum eVipType
{
	select = 1,
	box = 2,
	character = 3
}

/// <summary>
/// NONE=0 is the default, and the five weathers HOT=1 to GRAVE=5 make MAX=6.
/// </summary>
public enum eWEATHER
{
	NONE = 0,
	HOT,
	RAIN,
	GRAVITY,
	WIND,
	GRAVE,
	MAX,
}

/// <summary>
/// Implicit values from NONE=0 to C2S_MERCURY=4, with no MAX member. A member added at the end
/// takes 5.
/// </summary>
public enum eWaitID
{
	NONE = 0,
	PURCHASE,
	SELECT_BILLINGTARGET,
	INIT_INAPPPURCHASE,
	C2S_MERCURY,
}
