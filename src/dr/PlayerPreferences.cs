/*
 * Keeps two string-keyed dictionaries of player data, a shared one and a device-local one, and
 * stores each as one string in Unity PlayerPrefs. Saving stamps version fields into the
 * dictionary, writes it as a JSON array of key/value pairs, compresses it, encrypts it with the
 * Rijndael helper, Base64-encodes it and adds a "[fmt=02]" header; loading reverses those steps
 * and also reads format 01, a BinaryFormatter stream limited by a type binder. Callers work
 * through Prefs views that prefix keys and look up the target dictionary on every access, so a
 * view created before a load sees the loaded data. Typed getters return defaults for absent keys
 * and convert between numeric types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using ZipLib;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace dr
{
    public class PlayerPreferences
    {
        #region Singleton

        /// <summary>
        /// Created lazily on the first read of instance; the constructor builds the cipher helper
        /// once, and it is reused for every load and save.
        /// </summary>
        static private PlayerPreferences m_instance = null;
        internal static PlayerPreferences instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new PlayerPreferences();
                }
                return m_instance;
            }
        }
        private PlayerPreferences()
        {
            m_rij = new Rijndael(SLT, VCT);
        }

        /// <summary>
        /// One JSON array element per dictionary entry; the field names k and v become the JSON
        /// property names, so renaming them stops existing saved data from being read.
        /// </summary>
        class Helper
        {
            public string k;
            public object v;
        }

        /// <summary>
        /// Limits binary deserialization to the listed type names; a generic type matches when its
        /// name is followed by the '[' that opens its type arguments, as in
        /// "System.Collections.Generic.Dictionary`2[[System.String, ...],[System.Object, ...]]".
        /// </summary>
        sealed class SafeBinder : SerializationBinder
        {
            static readonly string[] s_allowed =
            {
                "System.Collections.Generic.Dictionary`2",
                "System.Collections.Generic.KeyValuePair`2",
                "System.Collections.Generic.GenericEqualityComparer`1",
                "System.Collections.Generic.ObjectEqualityComparer`1",
                "System.Collections.Generic.EqualityComparer`1",
                "System.String",
                "System.Int32",
                "System.Int64",
                "System.Single",
                "System.Double",
                "System.Boolean",
            };

            /// <summary>
            /// Any other name throws SerializationException, which the catch in LoadFromString
            /// turns into a failed load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (var a in s_allowed)
                {
                    if (typeName == a || typeName.StartsWith(a + "["))
                        return Type.GetType(typeName + ", " + assemblyName);
                }
                throw new SerializationException("type not allowed: " + typeName);
            }
        }

        #endregion

        #region Inner Types

        /// <summary>
        /// View over one of the two dictionaries with a fixed key prefix; it holds no values
        /// itself.
        /// </summary>
        public class Prefs
        {
            private string m_prefix;
            private bool m_local;

            /// <summary>
            /// Looked up on every call instead of being cached, because a load replaces the
            /// dictionaries with new objects.
            /// </summary>
            private Dictionary<string, object> prefs { get { return m_local ? PlayerPreferences.instance.localPrefs : PlayerPreferences.instance.prefs; } }

            internal Prefs(bool local, string prefix)
            {
                m_local = local;
                // A null prefix becomes empty, so GenerateKey never checks for null.
                m_prefix = prefix != null ? prefix : string.Empty;
            }

            /// <summary>
            /// Joins the prefix and keys with dots: prefix "time" with key "lastTime" gives
            /// "time.lastTime", and with an empty prefix the first key stands alone. An empty key
            /// list yields the empty string and drops the prefix as well.
            /// </summary>
            private string GenerateKey(string[] keys)
            {
                if (keys == null || keys.Length == 0) return string.Empty;

                string key = m_prefix.Length == 0 ? keys[0] : m_prefix + "." + keys[0];

                for (int i = 1; i < keys.Length; ++i)
                    key += ("." + keys[i]); 

                return key;
            }
       
            public bool HasKey(params string[] keys)
            {
                // The joined key reaches the static helpers as a single element, and their own
                // GenerateKey returns it unchanged.
                return PlayerPreferences.HasKey(prefs, GenerateKey(keys));
            }
            public void SetBool(bool value, params string[] keys)
            {
                PlayerPreferences.SetBool(prefs, value, GenerateKey(keys));
            }
            public bool GetBool(params string[] keys)
            {
                return PlayerPreferences.GetBool(prefs, GenerateKey(keys));
            }
            public void SetInt(int value, params string[] keys)
            {
                PlayerPreferences.SetInt(prefs, value, GenerateKey(keys));
            }
            public int GetInt(params string[] keys)
            {
                return PlayerPreferences.GetInt(prefs, GenerateKey(keys));
            }
            public void SetInt64(Int64 value, params string[] keys)
            {
                PlayerPreferences.SetInt64(prefs, value, GenerateKey(keys));
            }
            public Int64 GetInt64(params string[] keys)
            {
                return PlayerPreferences.GetInt64(prefs, GenerateKey(keys));
            }
            public void SetFloat(float value, params string[] keys)
            {
                PlayerPreferences.SetFloat(prefs, value, GenerateKey(keys));
            }
            public float GetFloat(params string[] keys)
            {
                return PlayerPreferences.GetFloat(prefs, GenerateKey(keys));
            }
            public void SetString(string value, params string[] keys)
            {
                PlayerPreferences.SetString(prefs, value, GenerateKey(keys));
            }
            public string GetString(params string[] keys)
            {
                return PlayerPreferences.GetString(prefs, GenerateKey(keys));
            }
            /// <summary>
            /// Money is stored as two ints, under the joined key plus ".cash" and ".coins".
            /// </summary>
            public void SetMoney(Money value, params string[] keys)
            {
                PlayerPreferences.SetMoney(prefs, value, GenerateKey(keys));
            }
            public Money GetMoney(params string[] keys)
            {
                return PlayerPreferences.GetMoney(prefs, GenerateKey(keys));
            }
            /// <summary>
            /// Stored as DateTime.ToBinary, an Int64, so Kind is kept as well as ticks.
            /// </summary>
            public void SetTime(DateTime t, params string[] keys)
            {
                PlayerPreferences.SetTime(prefs, t, GenerateKey(keys));
            }
            public DateTime GetTime(params string[] keys)
            {
                return PlayerPreferences.GetTime(prefs, GenerateKey(keys));
            }
        }

        #endregion

        #region Private Data

        Rijndael m_rij;

        const string SLT = "<SALT_PLACEHOLDER>";
        const string VCT = "<VECTOR_PLACEHOLDER>";
        const string PP = "<PASSWORD_PLACEHOLDER>";

        /// <summary>
        /// Written as two digits inside the "[fmt=NN]" header that LoadFromString parses.
        /// </summary>
        const int FORMAT_BINARY = 1;
        const int FORMAT_JSON = 2;

        /// <summary>
        /// m_prefs is the shared data stored under "preferences"; m_localPrefs is the device data
        /// stored under "preferencesLocal".
        /// </summary>
        Dictionary<string, object> m_prefs = new Dictionary<string, object>();
        Dictionary<string, object> m_localPrefs = new Dictionary<string, object>();

        /// <summary>
        /// Copied by SetVersionParams into "prefs.fbID" when that entry is empty.
        /// </summary>
        string m_facebookID = string.Empty;

        /// <summary>
        /// versionBundle as it was in the loaded shared data, read before SetVersionParams
        /// overwrites it with the running bundle version.
        /// </summary>
        string m_loadedVersionBundle = string.Empty;

        #endregion
        #region Public Data

        Dictionary<string, object> prefs { get { return m_prefs; } }
        Dictionary<string, object> localPrefs { get { return m_localPrefs; } }

        /// <summary>
        /// The raw stored string for the shared dictionary, as last written by Save, not a fresh
        /// serialization.
        /// </summary>
        public string data { get { return PlayerPrefs.GetString("preferences"); } }


        /// <summary>
        /// These read entries kept by SetVersionParams; missing entries give "", 0 or a zero-tick
        /// DateTime.
        /// </summary>
        public string versionBundle { get { return GetString(m_prefs, "prefs", "versionBundle"); } }
        public string versionDeviceID { get { return GetString(m_prefs, "prefs", "versionDeviceID"); } }
        public int versionCounter { get { return GetInt(m_prefs, "prefs", "versionCounter"); } }
        public string versionGUID { get { return GetString(m_prefs, "prefs", "versionGUID"); } }
        public DateTime versionTime { get { return GetTime(m_prefs, "prefs", "versionTime"); } }
        public DateTime firstVersionTime { get { return GetTime(m_prefs, "prefs", "firstVersionTime"); } }
        public string loadedVersionBundle { get { return m_loadedVersionBundle; } }

        #endregion

        #region Public Methods

        public void SetFacebookID(string id)
        {
            // A null ID is ignored and the previous value stays.
            if (id != null) m_facebookID = id;
        }
        internal bool LoadFromServer(string data)
        {
            return LoadFromString(data, false, true);
        }
        /// <summary>
        /// The target dictionary is replaced only after every decoding step succeeds; any failure
        /// or exception returns false and leaves the current data as it was.
        /// </summary>
        bool LoadFromString(string data, bool local, bool checkFacebookID)
        {
            if (string.IsNullOrEmpty(data)) return false;
            try
            {
                int fmt = 0;
                // The header is exactly eight characters: "[fmt=02]xyz" gives fmt 2 and data
                // "xyz". A string without the header keeps fmt 0 and is rejected below.
                if (data.StartsWith(@"[fmt=") && data[7] == ']')
                {
                    if (int.TryParse(data.Substring(5,2), out fmt)) data = data.Substring(8);
                    else fmt= 0;
                }
                if (fmt != FORMAT_BINARY && fmt != FORMAT_JSON) return false;

                var bytes = System.Convert.FromBase64String(data);
                if (null == bytes || 0 == bytes.Length) return false;

                byte[] decryt_bytes;
                // Steps run in the reverse order of SaveToString: Base64, decrypt, decompress,
                // then deserialize.
                if (!m_rij.Decrypt(bytes, PP, out decryt_bytes)) return false;

                byte[] uncompressedData;
                if (!Zip.Decompress(decryt_bytes, out uncompressedData)) return false;

                bytes = uncompressedData;


                Dictionary<string, object> loaded = null;
                switch (fmt)
                {
                    case FORMAT_BINARY:
                    {
                        using (var ms = new MemoryStream(bytes))
                        {
                            var f = new BinaryFormatter();
                            // The binder has to be set before Deserialize so that every type in
                            // the stream is checked against it.
                            f.Binder = new SafeBinder();
                            var o = f.Deserialize(ms);
                            if (!(o is Dictionary<string, object>)) return false;
                            loaded = o as Dictionary<string, object>;
                        }
                        break;
                    }
                    case FORMAT_JSON:
                    {
                        var json = dr.utils.Array.BytesToString(bytes);
                        loaded = Deserialize(json);
                        break;
                    }

                    default: return false;
                }
                if (null == loaded) return false;

                // With false, SetVersionParams only fills missing version fields and refreshes the
                // bundle and device entries; the counter is not raised.
                if (local)
                {
                    SetVersionParams(loaded, false);
                    m_localPrefs = loaded;
                }
                else
                {
                    // Read before SetVersionParams overwrites the entry, so it keeps the bundle
                    // version that wrote the data.
                    m_loadedVersionBundle = GetString(loaded, "prefs", "versionBundle");
                    SetVersionParams(loaded, false);
                    m_prefs = loaded;
                }
                return true;
            }
            catch (Exception e)
            {
                DR_LOG.Error("PlayerPrefferences: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds a dictionary from the pair array, where a later duplicate key overwrites an
        /// earlier one; a parse error or a JSON null gives null. Values come back as Newtonsoft's
        /// own types, such as Int64 for integers and double for reals, and Get converts them.
        /// </summary>
        Dictionary<string, object> Deserialize(string json)
        {
            try
            {
                var a = JsonConvert.DeserializeObject<Helper[]>(json);
                if (null == a) return null;

                var d = new Dictionary<string, object>();
                foreach (var h in a)
                    d[h.k] = h.v;
                return d;
            }
            catch (Exception e)
            {
                DR_LOG.Error("PlayerPrefferences: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Entries are written in dictionary enumeration order; any exception is logged and returns
        /// null.
        /// </summary>
        string Serialize(Dictionary<string, object> data)
        {
            try
            {
                var a = new Helper[data.Count];
                int i = 0;
                foreach (var kv in data)
                {
                    var h = new Helper();
                    h.k = kv.Key;
                    h.v = kv.Value;
                    a[i] = h;
                    ++i;
                }

                return JsonConvert.SerializeObject(a);
            }
            catch (Exception e)
            {
                DR_LOG.Error("PlayerPrefferences: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The local data loads first and its result is ignored; the return value reflects only the
        /// shared data. A key that was never saved reads as "", which fails to load.
        /// </summary>
        internal bool Load()
        {
            LoadFromString(PlayerPrefs.GetString("preferencesLocal"), true, false);
            return LoadFromString(PlayerPrefs.GetString("preferences"), false, false);

        }
        /// <summary>
        /// With incVersion true, the counter goes up by one (4 becomes 5) and versionTime is set to
        /// now; with false, both are only filled when missing. The bundle and device entries are
        /// always overwritten, while firstVersionTime and versionGUID are set only once.
        /// </summary>
        internal void SetVersionParams(Dictionary<string, object> prefs, bool incVersion)
        {
            var time = dri.App.timeUTC;
            if (incVersion)
            {
                var v = GetInt(prefs, "prefs", "versionCounter");
                SetInt(prefs, v + 1, "prefs", "versionCounter");
                SetTime(prefs, time, "prefs", "versionTime");
            }
            else
            {
                if (!HasKey(prefs, "prefs", "versionCounter"))
                {
                    SetInt(prefs, 0, "prefs", "versionCounter");
                }
                if (!HasKey(prefs, "prefs", "versionTime"))
                {
                    SetTime(prefs, time, "prefs", "versionTime");
                }
            }
            SetString(prefs, DR_APP.bundleVersion, "prefs", "versionBundle");
            SetString(prefs, DR_APP.deviceID, "prefs", "versionDeviceID");
            if (!HasKey(prefs, "prefs", "firstVersionTime"))
            {
                SetTime(prefs, time, "prefs", "firstVersionTime");
            }
            if (!HasKey(prefs, "prefs", "versionGUID"))
            {
                // The GUID is the device ID, a colon, and the current time's ToBinary value.
                var g = DR_APP.deviceID + ":" + time.ToBinary();
                SetString(prefs, g, "prefs", "versionGUID");
            }

            if (m_facebookID.Length > 0)
            {
                var fbID = GetString(prefs, "prefs", "fbID");
                if (string.IsNullOrEmpty(fbID)) SetString(prefs, m_facebookID, "prefs", "fbID");
            }
        }
        
        /// <summary>
        /// The version fields are written into the dictionary before serialization, so they stay
        /// changed even if a later step fails. Output is always JSON format, and any failure
        /// returns "".
        /// </summary>
        internal string SaveToString(Dictionary<string, object> prefs, bool asNewVersion)
        {
            SetVersionParams(prefs, asNewVersion);
            try
            {
                var json = Serialize(prefs);
                if (string.IsNullOrEmpty(json)) return string.Empty;

                var bytes = dr.utils.Array.StringToBytes(json);
                if (null == bytes) return string.Empty;

                byte[] compressedData;
                if (!Zip.Compress(bytes, out compressedData)) return string.Empty;

                byte[] encryptData;
                if (!m_rij.Encrypt(compressedData, PP, out encryptData)) return string.Empty;

                // "d2" pads the code to two digits, so 2 becomes "[fmt=02]", the eight-character
                // header the loader expects.
                string fmt_prefix = @"[fmt=" + FORMAT_JSON.ToString("d2") + "]";
                return fmt_prefix + System.Convert.ToBase64String(encryptData);
            }
            catch (Exception e)
            {
                DR_LOG.Error("PlayerPrefferences: " + e.Message);
            }

            return string.Empty;
        }
        public void Save()
        {
            Save(false);
        }
        public void SaveAsNewVersion()
        {
            Save(true);
        }
        
        /// <summary>
        /// When the shared data fails to save, nothing is written, local data included; a local
        /// failure skips only the local entry. Both dictionaries get the same asNewVersion, so the
        /// local counter also goes up. PlayerPrefs.Save then writes to disk.
        /// </summary>
        void Save(bool asNewVersion)
        {
            var data = SaveToString(m_prefs, asNewVersion);
            if (string.IsNullOrEmpty(data)) return;

            PlayerPrefs.SetString("preferences", data);

            var localData = SaveToString(m_localPrefs, asNewVersion);
            if (!string.IsNullOrEmpty(localData))
            {
                PlayerPrefs.SetString("preferencesLocal", localData);
            }

            PlayerPrefs.Save();
        }
        /// <summary>
        /// A null prefix gives null here, while GetLocalPrefs accepts null as an empty prefix.
        /// </summary>
        public Prefs GetPrefs(string prefix)
        {
            if (null == prefix) return null;
            return new Prefs(false, prefix);
        }
        public Prefs GetLocalPrefs(string prefix)
        {
            return new Prefs(true, prefix);
        }

        #endregion
    	#region Static Utils

    	/// <summary>
    	/// The static helpers join keys with dots and add no prefix.
    	/// </summary>
    	private static bool HasKey(Dictionary<string, object> prefs, params string[] keys)
    	{
            return prefs.ContainsKey(GenerateKey(keys));
    	}

        private static void SetBool(Dictionary<string, object> prefs, bool value, params string[] keys)
        {
            prefs[GenerateKey(keys)] = value;
        }
        private static bool GetBool(Dictionary<string, object> prefs, params string[] keys)
        {
            return Get(prefs, GenerateKey(keys), false);
        }

    	private static void SetInt(Dictionary<string, object> prefs, int value, params string[] keys)
        {
            prefs[GenerateKey(keys)] = value;
        }
        private static int GetInt(Dictionary<string, object> prefs, params string[] keys)
        {
            return Get(prefs, GenerateKey(keys), 0);
        }

    	private static void SetInt64(Dictionary<string, object> prefs, Int64 value, params string[] keys)
        {
            prefs[GenerateKey(keys)] = value;
        }
        private static Int64 GetInt64(Dictionary<string, object> prefs, params string[] keys)
        {
            return Get(prefs, GenerateKey(keys), (Int64)0);
        }

    	private static void SetFloat(Dictionary<string, object> prefs, float value, params string[] keys)
    	{
            prefs[GenerateKey(keys)] = value;
    	}
    	private static float GetFloat(Dictionary<string, object> prefs, params string[] keys)
    	{
            return Get(prefs, GenerateKey(keys), 0.0f);
    	}

    	private static void SetString(Dictionary<string, object> prefs, string value, params string[] keys)
    	{
            prefs[GenerateKey(keys)] = value;
    	}
    	private static string GetString(Dictionary<string, object> prefs, params string[] keys)
    	{
            return Get(prefs, GenerateKey(keys), string.Empty);
    	}

    	private static void SetMoney(Dictionary<string, object> prefs, Money money, params string[] keys)
    	{
            // A null Money is ignored; GetMoney on missing keys gives Money(0, 0).
            if (null == money) return;
            var k = GenerateKey(keys);
            SetInt(prefs, money.cash, k, "cash");
            SetInt(prefs, money.coins, k, "coins");
    	}
    	private static Money GetMoney(Dictionary<string, object> prefs, params string[] keys)
    	{
            var k = GenerateKey(keys);
            return new Money(GetInt(prefs, k, "cash"), GetInt(prefs, k, "coins"));
    	}
        
        private static void SetTime(Dictionary<string, object> prefs, DateTime t, params string[] keys)
    	{
            SetInt64(prefs, t.ToBinary(), GenerateKey(keys));
    	}
        private static DateTime GetTime(Dictionary<string, object> prefs, params string[] keys)
    	{
            return DateTime.FromBinary(GetInt64(prefs, GenerateKey(keys)));
    	}

    	/// <summary>
    	/// Returns the stored value when it already has type T, and defaultValue when the key is
    	/// missing or the value is null. Otherwise it converts between numeric types: an Int64 5
    	/// read by GetInt gives 5, and a double 2.7 read as int gives 2, since the cast truncates.
    	/// Any other mismatch, such as a string read by GetInt, returns defaultValue.
    	/// </summary>
    	private	static T Get<T>(Dictionary<string, object> prefs, string key, T defaultValue)
    	{
            if (!prefs.ContainsKey(key)) return defaultValue;

            var a = prefs[key];
            if (a is T)
            {
                return (T)a;
            }

            // Хак на случай если получим длинное целое вместо целого, или наоборот (SetInt -> GetInt64, SetInt64 -> GetInt)
            // Причина - JSON сериализатор может не преобразовать Int64 - > Int32 или наоборот при передачи сервер-клиент
            if (null == a) return defaultValue;

            // The checks below compare types exactly, so only int, float and Int64 targets are
            // converted; bool and string mismatches fall through to the default.
            var ta = typeof(T);

            if (ta == typeof(int))
            {
                if (a is Int64) return (T)(object)(int)(Int64)a;
                else if (a is double) return (T)(object)(int)(double)a;
            }
            else if (ta == typeof(float))
            {
                if (a is double) return (T)(object)(float)(double)a;
                else if (a is int) return (T)(object)(float)(int)a;
                else if (a is Int64) return (T)(object)(float)(Int64)a;
            }
            else if (ta == typeof(Int64))
            {
                if (a is double) return (T)(object)(Int64)(double)a;
                else if (a is int) return (T)(object)(Int64)(int)a;
            }

            return defaultValue;
    	}

        /// <summary>
        /// Same dot-join as Prefs.GenerateKey, without a prefix; one already-joined key passes
        /// through unchanged.
        /// </summary>
        private static string GenerateKey(string[] keys)
        {
            if (keys == null || keys.Length == 0) return string.Empty;

            var s = keys[0];
            for (int i = 1; i < keys.Length; ++i)
                s += ("." + keys[i]); 

            return s;
        }

    	#endregion
    }
}
