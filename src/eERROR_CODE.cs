public enum eERROR_CODE : ushort
{
	/// <summary>
	/// Stored as a ushort; NONE (0) stands for no error code.
	/// </summary>
	NONE = 0,
	PVP_LEAGUE_REWARD,
}
