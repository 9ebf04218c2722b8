// Stand-in for the Java side of the phone: the Java classes that AndroidJavaObject/AndroidJavaClass
// reach by name. Each entry of Classes makes the native stand-in for one Java class from the
// constructor's arguments; its methods and fields are reached by name through reflection (a call it
// has no method for does nothing). A class not listed here stays a blank AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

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

        public static object Create(string className, object[] args)
        {
            Func<object[], object> create;
            return Classes.TryGetValue(className, out create) ? create(args) : null;
        }

        public static object Call(object native, string methodName, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject j && j.Native != null ? j.Native : a).ToArray();
            MethodInfo m = native.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) return null;
            return m.Invoke(native, args.Zip(m.GetParameters(), (a, p) => a == null || p.ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, p.ParameterType)).ToArray());
        }

        public static object Get(object native, string fieldName)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
            FieldInfo f = native.GetType().GetField(fieldName, all);
            PropertyInfo p = native.GetType().GetProperty(fieldName, all);
            return f != null ? f.GetValue(native) : p != null ? p.GetValue(native) : null;
        }

        /// <summary>A native's answer as the caller asks for it; a Java object is wrapped (blank if none).</summary>
        public static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value == null ? "null" : value.GetType().Name) { Native = value };
            return value is T t ? t : default(T);
        }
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
