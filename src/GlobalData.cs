/// <summary>
/// Enums of integer codes for settings, history, scenes, panels, failed matches and gacha tables;
/// eDAY alone holds bit flags.
/// </summary>
public enum eOPTION
{
	BGM = 0x00,
	EFF,
	MENT,
	PUSH,
	VIBRATION,
	SPEECHBUBBLE,
	/// <summary>
	/// MAX is 6, the option count.
	/// </summary>
	MAX,
}

public enum eHISTORY
{
	NONE = 0x00,
	CARD,
	RAID_LV50,
	SMATCH,
	RAID_LV100,
	RAID_LV150,
}

public enum eDAY
{
	NONE	= 0,
	/// <summary>
	/// Days combine with |, e.g. MON | WED = 2 + 8 = 10.
	/// </summary>
	SUN		= 1 << 0,
	MON		= 1 << 1,
	TUES	= 1 << 2,
	WED		= 1 << 3,
	THURS	= 1 << 4,
	FRI		= 1 << 5,
	SAT		= 1 << 6,
}

public enum eSCENE
{
	LOGIN = 0x00,
	MAIN,
	MAIN_CARDMANAGE,
	MAIN_GACHA,
	BATTLE,
}

// 상세정보
public enum eDETAILPOS
{
	LEFT = 0x00,
	CENTER,
	RIGHT,

	MAX,
}

public enum eFAILMATCH
{
	NOTHING = 0x00,
	MATCH,		// 경기
	COLOSSEUM,	// 경기장
	PVPLEAGUE,	// 리그게임
	PVPARENA,	// 아레나
	
	MAX,
}

// 도감
public enum eGachaTable
{
	GERCs = 0x00,
	GEGCs,
	GEBCs,
	GEYCs,
	GEPCs,
	GRCs,
	GGCs,
	GBCs,
	GYCs,
	GPCs
}
