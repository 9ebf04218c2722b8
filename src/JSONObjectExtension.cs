/// <summary>
/// Reads the result code of a hub answer (e.g. "user/me"): the answer is an object whose
/// "error_code" is 0 on success. Anything else (no object, no code, another code) is a failure.
/// </summary>
public static class JSONObjectExtension
{
    public static bool IsErrorCodeSuccess(this JSONObject json)
    {
        if (json == null || json.type != JSONObject.Type.OBJECT)
            return false;

        JSONObject code = json.GetField("error_code");
        return code != null && code.type == JSONObject.Type.NUMBER && code.n == 0;
    }
}
