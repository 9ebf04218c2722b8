public enum MailItemReceiveResult
{
	/// <summary>
	/// SUCCESS is 0; ERROR and NOT_EXISTS_MAIL follow as 1 and 2.
	/// </summary>
	SUCCESS = 0,
	ERROR,
	NOT_EXISTS_MAIL,
}
