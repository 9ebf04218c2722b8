/// <summary>
/// Checks of the hub's JSON answers.
/// </summary>
public static class JSONObjectExtension
{
    /// <summary>A hub answer succeeded when its error_code is 0.</summary>
    public static bool IsErrorCodeSuccess(this JSONObject json)
    {
        JSONObject code = json.GetField("error_code");
        return code != null && code.n == 0;
    }
}
