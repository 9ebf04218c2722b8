/// <summary>
/// The store's reason for a failed purchase (BUY_FAILED), as DRATADEXInAppPlugin parses it.
/// </summary>
public class ErrorStateValue
{
    public string errorCode;
    public string errorValue;
    public string errorMsg;
}
