// Stand-in for the Java side of the phone: the classes that AndroidJavaObject/AndroidJavaClass reach
// by name. Each entry makes the native stand-in for one Java class from the constructor's arguments;
// a class not listed here is a blank object.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class AndroidNatives
    {
        public static readonly Dictionary<string, Func<object[], object>> Classes = new Dictionary<string, Func<object[], object>>
        {
            { "com.unity3d.player.UnityPlayer", a => new UnityPlayer() },
            { "java/util/Locale", a => new JavaLocale() },
            { "com.galrarex.module.inapp.unityplugin.InAppUnityPlugin", a => new InAppUnityPlugin((string)a[1]) },
            { "com.galrarex.module.push.unityplugin.PushUnityPlugin", a => new PushUnityPlugin() },
        };
    }

    /// <summary>Unity's player class: its static currentActivity is the game's activity.</summary>
    public class UnityPlayer
    {
        public static readonly UnityActivity currentActivity = new UnityActivity();
    }

    /// <summary>java.util.Locale: the default locale is this machine's culture, as "ll_CC".</summary>
    public class JavaLocale
    {
        readonly string m_Name = CultureInfo.CurrentCulture.Name.Replace('-', '_');
        public JavaLocale getDefault() { return new JavaLocale(); }
        public string toString() { return m_Name; }
    }
}
