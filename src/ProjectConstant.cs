/// <summary>
/// Shared game enums: card position and content type; CARDSTATUS, whose values are powers of two
/// and can be combined with |; action kinds ending in MAX; and three formation types.
/// </summary>
public enum CardPosition {
	grid,
	slot
}

public enum GameContentType {
	normal,
	special,
	story,
	league
}
	
public enum CARDSTATUS {
	NONE = 0,
    ACTIONORDER = 1,
    ACTIONEND = 2,
    TARGETEND = 4,
    DIE = 8,
    LINEPUSH = 16,
    VALIDTARGET = 32,
    MANUALATTACK = 64,
};

public enum ACTIONSTATUS {
    NONE,
    ATTACK,
    STEAL,
    SHOOT,
    PASS,
    LONGPASS,
    BLOCK,
    WAIT,
    SKILL,
    SKILL_SHOOT,
    MAX,
};

public enum FormationType
{
	f433 = 0,
	f343 = 1,
	f334 = 2,
};
