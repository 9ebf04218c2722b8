/// <summary>
/// Owner of Game Center (leaderboard and achievements for Apple devices). InitGameCenter signs the
/// player in through the plug-in; scores and achievement progress (the account level, the friend
/// count, the best colosseum match) are reported only for a signed-in player.
/// </summary>
public class GameCenterManager : SingletonBehaviour<GameCenterManager>
{
    public const string LEADERBOARD_ID = "leaderboard_rank";
    const string ACHIEVEMENT_RANK = "achievement_rank";
    const string ACHIEVEMENT_FRIEND = "achievement_friend";
    const string ACHIEVEMENT_COLOSSEUM = "achievement_colosseum";

    bool m_IsSigned;

    public void InitGameCenter() { m_IsSigned = GameCenterPlugin.Authenticate(); }
    public bool IsGameCenterSigned() { return m_IsSigned; }

    public void SetLeaderBoard(string id, int score)
    {
        if (m_IsSigned)
            GameCenterPlugin.ReportScore(id, score);
    }

    /// <summary>bLogin: the check made when the account arrives, rather than on a level-up; both report the level.</summary>
    public void CheckRankAchievement(int level, bool bLogin) { Achieve(ACHIEVEMENT_RANK, level); }
    public void CheckFriendAchievement(int friendCnt) { Achieve(ACHIEVEMENT_FRIEND, friendCnt); }
    public void CheckColosseumAchievement(int highMatch) { Achieve(ACHIEVEMENT_COLOSSEUM, highMatch); }

    void Achieve(string id, int value)
    {
        if (m_IsSigned)
            GameCenterPlugin.ReportProgress(id, value);
    }
}
