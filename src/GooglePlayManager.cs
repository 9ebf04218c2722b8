using UnityEngine;

/// <summary>
/// Owner of Google Play Games (leaderboard, achievements, quests and events), which the game's
/// activity hosts: each call goes to the activity by name. Achievements are reported as steps (the
/// account level, the friend count, the best colosseum match) and only for a signed-in player.
/// </summary>
public class GooglePlayManager : SingletonBehaviour<GooglePlayManager>
{
    public const int BOARD_TYPE_LEADERBOARD = 0;
    public const int BOARD_TYPE_ACHIEVEMENT = 1;
    public const int BOARD_TYPE_QUEST = 2;
    public const string LEADERBOARD_ID = "leaderboard_rank";
    const string ACHIEVEMENT_RANK = "achievement_rank";
    const string ACHIEVEMENT_FRIEND = "achievement_friend";
    const string ACHIEVEMENT_COLOSSEUM = "achievement_colosseum";

    AndroidJavaObject Activity
    {
        get
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public void InitGooglePlayServiceActivity() { Activity.Call("InitGooglePlayServiceActivity"); }
    public void setGoolPlayServiceLogged(bool logged) { Activity.Call("setGoolPlayServiceLogged", logged); }
    public void setGooglePlayServiceConnect() { Activity.Call("setGooglePlayServiceConnect"); }
    public bool getGooglePlayServiceSigned() { return Activity.Call<bool>("getGooglePlayServiceSigned"); }
    public void setGooglePlayServiceSubmit(int boardType, string id, int value) { Activity.Call("setGooglePlayServiceSubmit", boardType, id, value); }
    public void showGooglePlayServiceBoard(int boardType) { Activity.Call("showGooglePlayServiceBoard", boardType); }
    public void OnEvent(int type, int value) { Activity.Call("setGooglePlayServiceEvent", type, value); }

    /// <summary>bLogin: the check made when the account arrives, rather than on a level-up; both report the level.</summary>
    public void CheckRankAchievement(int level, bool bLogin) { Achieve(ACHIEVEMENT_RANK, level); }
    public void CheckFriendAchievement(int friendCnt) { Achieve(ACHIEVEMENT_FRIEND, friendCnt); }
    public void CheckColosseumAchievement(int highMatch) { Achieve(ACHIEVEMENT_COLOSSEUM, highMatch); }

    void Achieve(string id, int steps)
    {
        if (getGooglePlayServiceSigned())
            setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, id, steps);
    }
}
