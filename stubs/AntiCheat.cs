// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the obscured types hold
// their value plainly (no obfuscation is needed here) and ObscuredPrefs stores through PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int value;
        public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
        public static implicit operator int(ObscuredInt o) => o.value;
        public static ObscuredInt operator ++(ObscuredInt o) => o.value + 1;
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] bool value;
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool { value = v };
        public static implicit operator bool(ObscuredBool o) => o.value;
        public override string ToString() => value.ToString();
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Values are kept as plain PlayerPrefs entries under the given keys, so data written by
        /// the real ObscuredPrefs, which encrypts it, does not read back here.
        /// </summary>
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static void Save() => PlayerPrefs.Save();
    }
}
