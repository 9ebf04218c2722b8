/// <summary>
/// The result byte of the spirit stone equip and lock replies; SUCCESS is 0.
/// </summary>
public enum RESULT : byte
{
	SUCCESS = 0,
	FAIL,
	LACK_GOLD,
}
