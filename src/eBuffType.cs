/// <summary>
/// The kind of a buff (BuffItems.buff_type): which reward the buff multiplies.
/// </summary>
public enum eBuffType
{
	NONE = 0,
	EXP,
	GOLD,
}
