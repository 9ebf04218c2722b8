// Stand-in for CodeStage AntiCheat Toolkit. src/ names its three namespaces (LoginManager.cs) but uses
// none of its types, so each namespace holds only the one small type that makes it exist:
// values kept masked in memory (ObscuredInt), saved through PlayerPrefs (ObscuredPrefs), with one key.
namespace CodeStage.AntiCheat.Utils
{
    public static class ObscuredKey
    {
        public static int Value = 0x5A17C3;
    }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    using CodeStage.AntiCheat.Utils;

    /// <summary>An int kept masked in memory.</summary>
    public struct ObscuredInt
    {
        int m_Masked;
        public ObscuredInt(int value) { m_Masked = value ^ ObscuredKey.Value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.m_Masked ^ ObscuredKey.Value; }
        public override string ToString() { return ((int)this).ToString(); }
    }
}

namespace CodeStage.AntiCheat.Storage
{
    using CodeStage.AntiCheat.Utils;
    using UnityEngine;

    /// <summary>Ints saved masked through PlayerPrefs.</summary>
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value ^ ObscuredKey.Value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) ^ ObscuredKey.Value : defaultValue;
        }
    }
}
