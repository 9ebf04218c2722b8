// Stand-in for the Unity engine's bridge to Java on Android: AndroidJavaClass and AndroidJavaObject.
// There is no Java here: an object keeps the fields set on it and records the calls made; a call or
// field that yields a Java object yields a blank one named after it, other results are the defaults.
// A class that a native stand-in of stubs/Plugins stands for (AndroidNatives) is served by it instead.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
        /// <summary>The calls made on this object: method name and arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
        public string ClassName { get; private set; }
        /// <summary>The native stand-in behind this object (see AndroidNatives), or null.</summary>
        public object Native { get; internal set; }

        public AndroidJavaObject(string className, params object[] args) { ClassName = className; Native = AndroidNatives.Create(className, args); }

        protected T Result<T>(string name)
        {
            if (m_Fields.TryGetValue(name, out object v) && v is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }
        object Invoke(string methodName, object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            return Native != null ? AndroidNatives.Call(Native, methodName, args) : null;
        }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { object r = Invoke(methodName, args); return Native != null ? AndroidNatives.Result<T>(r) : Result<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
        public T Get<T>(string fieldName) { return Result<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { return Native != null ? AndroidNatives.Result<T>(AndroidNatives.Get(Native, fieldName)) : Result<T>(fieldName); }
        public void Set<T>(string fieldName, T value) { m_Fields[fieldName] = value; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
