// Stand-in for the game's Android activity (UnityPlayer.currentActivity) and the services the
// scripts reach through it: the installed app's version, the Xigncode anti-cheat module and Google
// Play Games. No anti-cheat runs, so its cookie is empty. No Play Games server is reached:
// connecting signs this device in, leaderboard scores and achievement steps are kept here (best
// value), events are counted, and a board that is shown is only logged. Calls the activity has no
// stand-in for (e.g. the check for hacking apps) do nothing and answer the default (false, 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityActivity
    {
        /// <summary>The installed app's version, the one the hub knows (C2SHub.BUNDLE_VERSION).</summary>
        public string GetAppVersion(object activity) { return C2SHub2Plugin.C2SHub.BUNDLE_VERSION; }
        public string GetAppVersionCode(object activity) { return C2SHub2Plugin.C2SHub.BUNDLE_VERSION.Replace(".", string.Empty); }

        // ---------- Xigncode ----------
        public string XigncodeGetCookie() { return string.Empty; }

        // ---------- Google Play Games ----------
        public bool PlayGamesSigned { get; private set; }
        /// <summary>Best value submitted per leaderboard or achievement id.</summary>
        public readonly Dictionary<string, int> PlayGamesScores = new Dictionary<string, int>();
        public readonly Dictionary<int, int> PlayGamesEvents = new Dictionary<int, int>();

        public void setGooglePlayServiceConnect() { PlayGamesSigned = true; }
        public bool getGooglePlayServiceSigned() { return PlayGamesSigned; }
        public void setGooglePlayServiceSubmit(int boardType, string id, int value)
        {
            if (!PlayGamesSigned) return;
            int best;
            if (!PlayGamesScores.TryGetValue(id, out best) || value > best) PlayGamesScores[id] = value;
        }
        public void setGooglePlayServiceEvent(int type, int value)
        {
            if (!PlayGamesSigned) return;
            int count;
            PlayGamesEvents.TryGetValue(type, out count);
            PlayGamesEvents[type] = count + value;
        }
        public void showGooglePlayServiceBoard(int boardType)
        {
            if (PlayGamesSigned) Debug.Log("Play Games: board " + boardType + " shown");
        }
    }
}
