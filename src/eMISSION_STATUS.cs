public enum eMISSION_STATUS
{
	/// <summary>
	/// NOT_FIN is 0, the default value of the type.
	/// </summary>
	NOT_FIN = 0,
}
