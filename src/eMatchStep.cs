// The league bracket steps: eight players, then four, then two, then the final.
public enum eMatchStep : byte
{
	STEP_BESTOF4_LEAGUE = 2,
	STEP_BESTOF2_LEAGUE,
	STEP_BESTOF1_LEAGUE,
	STEP_FINAL,
}
