/// <summary>
/// Values shared by the screens.
/// </summary>
public class AppDefine
{
	/// <summary>
	/// Parts of a panel's on/off switch effect, one bit each (OR them together).
	/// </summary>
	public enum eSWITCH_BITAND
	{
		BITAND_COLOR = 0x01,
		BITAND_SCALE_UP = 0x02,
	}
}
