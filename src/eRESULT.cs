/// <summary>
/// Result and error codes of the server's replies (SC_Login/SC_DummyLogin result and error_code,
/// the match status). SUCC is 0.
/// </summary>
public enum eRESULT
{
    SUCC = 0,
    WIN,
    LOSS,
    DB_ERROR,
    ERROR_USER_BAN,
    ERROR_USER_ABNORMAL_USE,
    ERROR_XIGNCODE_ABNORMAL,
}
