// Stand-in for Apple's Game Center plug-in (sign-in, leaderboard scores, achievement progress).
// Game Center exists only on Apple devices, and this is not one: sign-in is refused, so nothing is
// ever reported; a report made anyway is dropped.
public static class GameCenterPlugin
{
    public static bool Authenticate() { return false; }
    public static void ReportScore(string leaderboardId, long score) { }
    public static void ReportProgress(string achievementId, int value) { }
}
