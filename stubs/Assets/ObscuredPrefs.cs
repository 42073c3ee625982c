// Stand-in for the anti-cheat preferences (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs): the
// values are kept through PlayerPrefs with no encryption, under keys of their own ("obscured." and
// the caller's key) so that a key is read back only through the store that wrote it. Ints, floats
// and strings are stored as such, bools as 1 or 0, longs, Vector3s and Quaternions as text.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static string Key(string key)
        {
            return "obscured." + key;
        }

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Key(key), value); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(Key(key), defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(Key(key), value); }
        public static float GetFloat(string key, float defaultValue = 0) { return PlayerPrefs.GetFloat(Key(key), defaultValue); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(Key(key), value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(Key(key), defaultValue); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(Key(key), value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(Key(key), defaultValue ? 1 : 0) != 0; }

        public static void SetLong(string key, long value) { PlayerPrefs.SetString(Key(key), value.ToString(CultureInfo.InvariantCulture)); }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(PlayerPrefs.GetString(Key(key), ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetVector3(string key, Vector3 value) { SetFloats(key, value.x, value.y, value.z); }

        public static Vector3 GetVector3(string key)
        {
            float[] v = GetFloats(key, 3);
            return v == null ? Vector3.zero : new Vector3(v[0], v[1], v[2]);
        }

        public static void SetQuaternion(string key, Quaternion value) { SetFloats(key, value.x, value.y, value.z, value.w); }

        public static Quaternion GetQuaternion(string key)
        {
            float[] v = GetFloats(key, 4);
            return v == null ? Quaternion.identity : new Quaternion(v[0], v[1], v[2], v[3]);
        }

        static void SetFloats(string key, params float[] values)
        {
            string[] parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(Key(key), string.Join(";", parts));
        }

        /// <summary>
        /// null when nothing readable of that many numbers is stored.
        /// </summary>
        static float[] GetFloats(string key, int count)
        {
            string[] parts = PlayerPrefs.GetString(Key(key), "").Split(';');
            if (parts.Length != count)
                return null;
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return null;
            }
            return values;
        }
    }
}
