/// <summary>
/// (Its file is not named eResult.cs: that name differs from eRESULT.cs only in case.)
/// The result byte of the colosseum reset and league replies, in the order of eRESULT: OK is 0.
/// </summary>
public enum eResult
{
	OK = 0,
	WIN,
	LOSE,
	FAIL,
}
