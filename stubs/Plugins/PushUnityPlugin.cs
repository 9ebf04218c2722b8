// Stand-in for the push module, the Java class com.galrarex.module.push.unityplugin.PushUnityPlugin
// behind the project's DRATADEXPushPlugin. No push server and no notification bar: it keeps the
// device's push setting (a new install starts at DEFAULT_TRUE = 1, a choice of the user is
// USER_FALSE = 2 / USER_TRUE = 3) and the local pushes registered, by id. Both are the device's:
// they outlast the game's objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class PushUnityPlugin
    {
        static int s_Push = 1;

        /// <summary>The local pushes registered: id and seconds until due.</summary>
        public static readonly Dictionary<int, long> LocalPushes = new Dictionary<int, long>();

        public void setPush(int push) { s_Push = push; }
        public int getPush() { return s_Push; }

        public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
        {
            LocalPushes[pushID] = after;
        }
        public void unRegisterLocalpush(int pushID) { LocalPushes.Remove(pushID); }
    }
}
