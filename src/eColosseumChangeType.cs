/// <summary>
/// Which colosseum ranking list a page request asks for: the top of the ranking, or the page
/// around the user.
/// </summary>
public enum eColosseumChangeType
{
	HIGH = 0,
	USER,
}
