/// <summary>
/// Values are sparse and grouped by tens (11/12, 21/22, and so on). Anything indexed by this enum
/// needs a lookup, not an array.
/// </summary>
public enum eChTeamID
{
	tiger = 1,
	champions = 2,
	etc = 9,
	metro = 11,
	minerva = 12,
	cartina = 21,
	nadir = 22,
	heavens = 31,
	yggdrasil = 32,
	krusen = 41,
	hellion = 42,
}
/// <summary>
/// Starts at 1, so zero is not a member.
/// </summary>
public enum eChType
{
	PHY = 1,
	BAL,
	INT,
	SPD,
	ABI,
	ATK,
	SUP,
	HER,
}

public enum eChGender
{
	man = 1,
	woman,
}

/// <summary>
/// NONE = 0, then FW to GK are 1 to 4. That is one higher than eBATTLEPLAY_POSITION, so casting
/// between the two would be off by one.
/// </summary>
public enum eChPosition
{
	NONE = 0x00,
	FW,
	MF,
	DF,
	GK,
	SP,
	TR,
	CT,
	PVP,
	MAX_COUNT = 3,	// cards in a line (FW, MF, DF)
}

// 특성포지션 // MF(CDM제외) // DF랑 GK는 자기포지션
public enum eChExpertPosition
{
	NONE = 0x00,
	
	LWF,	// 좌우측공격수(FW)
	ST,		// 스트라이커(FW)
	SS,		// 세컨드톱(FW) 중앙
	RWF,	// 좌우측공격수(FW)
	
	LWM,	// 좌우측윙어(MF)
	CAM,	// 공격형 중앙미드필더(MF)
	RWM,	// 좌우측윙어(MF)
	LM,		// 좌우측미드필더(MF)
	CM,		// 중앙미드필더(MF)
	RM,		// 좌우측미드필더(MF)
	CDM,	// 수비형 중앙미드필더
	
	LWB,	// 좌우측윙백(DF)
	RWB,	// 좌우측윙백(DF)
	LB,		// 좌우측수비수(DF)
	CB,		// 중앙수비수(DF)
	RB,		// 좌우측수비수(DF)
	
	GK,		// 골키퍼(GK)
}

public enum eChRotation
{
	C = 0x00,
	L,
	R,
}

/// <summary>
/// nothing = 0. The real elements are 1 to 5, and MAX is 6.
/// </summary>
public enum eChElement
{
	nothing		= 0,
	fire		= 1,
	electric	= 2,	
	wind		= 3,
	light		= 4,
	darkness	= 5,
	
	MAX,
}

public enum eCnEffect
{
	NONE = 0x00,
	AFF, //고향
	FRI, //우정
	RIV, //라이벌
	FOE,
}

public enum eHELPCARD
{
	NOTHING = 0x00,
	FRIEND,
	HERO,
}
