/// <summary>
/// IsManager returns true for SP, TR and CT, and false for every other position.
/// </summary>
public static class eChPositionExt
{
	public static bool IsManager( this eChPosition pos )
	{
		switch( pos )
		{
		case eChPosition.SP:
		case eChPosition.TR:
		case eChPosition.CT:
			return true;
		}
		return false;
	}
}
