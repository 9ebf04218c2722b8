// The league bracket steps, by the number of players left in the round (PVPManager.GetStageName:
// 16 and 8 the quarter-final rounds, 4 the semi-final, 2 the final; 1 the winner): the full bracket
// of sixteen, read straight from the slot list, then eight, four and two.
public enum eMatchStep : byte
{
	STEP_BESTOF1_LEAGUE = 2,
	STEP_BESTOF2_LEAGUE = 4,
	STEP_BESTOF4_LEAGUE = 8,
	STEP_FINAL = 16,
}
