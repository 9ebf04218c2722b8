/// <summary>
/// Publishes host names and IP address strings as compile-time constants for other code to
/// reference. The gb, review and ST suffixes mark separate entries of each kind.
/// </summary>
public class NetworkIP
{
    public const string c_strServiceIP        = "game-service.example";
    public const string c_strServiceIP_gb     = "game-service-gb.example";
    public const string c_strServiceIP_review = "game-review-gb.example";

    public const string c_strIP      = "203.0.113.10";
    public const string c_strIP_cust = "127.0.0.1";

    public const string c_strServiceIP_ST    = "game-staging.example";
    public const string c_strServiceIP_gb_ST = "game-staging-gb.example";
}
