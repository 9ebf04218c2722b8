// Stand-in for the Unity engine's bridge to Java on Android: AndroidJavaClass and AndroidJavaObject.
// There is no Java here. A class that one of the native stand-ins of this folder stands for (see
// AndroidNatives) is served by it: a call or field is looked up by name on the stand-in through
// reflection. Anything else is a blank object: its calls do nothing and give default results (a
// blank object where a Java object is asked for).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The native stand-in behind this object, or null for a blank object.</summary>
        public object Native { get; private set; }
        public string ClassName { get; private set; }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Func<object[], object> create;
            if (AndroidNatives.Classes.TryGetValue(className, out create)) Native = create(args);
        }
        internal AndroidJavaObject(object native) { Native = native; ClassName = native.GetType().Name; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
        public T GetStatic<T>(string fieldName)
        {
            object value = null;
            if (Native != null)
            {
                const BindingFlags all = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
                PropertyInfo p = Native.GetType().GetProperty(fieldName, all);
                FieldInfo f = Native.GetType().GetField(fieldName, all);
                value = p != null ? p.GetValue(Native) : f != null ? f.GetValue(Native) : null;
            }
            return Result<T>(value);
        }
        public void Dispose() { }

        object Invoke(string methodName, object[] args)
        {
            if (Native == null) return null;
            args = args.Select(a => a is AndroidJavaObject j && j.Native != null ? j.Native : a).ToArray();
            MethodInfo m = Native.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) return null;
            return m.Invoke(Native, args.Zip(m.GetParameters(), (a, p) => a == null || p.ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, p.ParameterType)).ToArray());
        }
        static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(value as AndroidJavaObject ?? (value != null ? new AndroidJavaObject(value) : new AndroidJavaObject("blank")));
            return value is T t ? t : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
