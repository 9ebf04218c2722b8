public enum MENUPAGE
{
	/// <summary>
	/// MAINPAGE is 0, so a default MENUPAGE value is the main page.
	/// </summary>
	MAINPAGE = 0,
	STAGELIST,
}
