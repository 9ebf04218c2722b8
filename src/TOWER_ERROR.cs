/// <summary>
/// Error codes of the league (tower) replies; 0 is no error.
/// </summary>
public enum TOWER_ERROR
{
	ERR_NONE = 0,
}
