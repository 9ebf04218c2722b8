public enum eLEAGUE_RANK
{
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 names no rank.
	/// </summary>
	S1 = 1,
	S2,
	S3,
}
