// Stand-in for Unity's PlayerPrefs (no engine here): int/float/string values by key, kept as JSON in
// Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), read on first use and written at the
// end of a frame that changed them (PlayerLoop) and on Save().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps int, float and string values in one dictionary behind a single lock. The dictionary is
    /// filled from the JSON file the first time any method touches Values. Save, or FlushIfDirty
    /// once a Set or a delete has marked a change, writes the whole dictionary to a temporary file
    /// that then replaces the real one. Floats that are not finite are saved as invariant-culture
    /// strings and parsed back the same way.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;
        static string s_File;
        static bool s_Dirty;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Read();
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (s_Lock) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key)) s_Dirty = true;
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                s_Dirty = true;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Write();
            }
        }

        internal static void FlushIfDirty()
        {
            lock (s_Lock)
            {
                if (s_Dirty) Write();
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (s_Lock)
            {
                Values[key] = value;
                s_Dirty = true;
            }
        }

        /// <summary>The value when the key holds one of type T (as Unity: an int key read as a float gives the default).</summary>
        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return key != null && Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        // File: { "int": { key: n, ... }, "float": { key: x, ... }, "string": { key: "s", ... } }
        static void Read()
        {
            s_Values = new Dictionary<string, object>();
            s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (!File.Exists(s_File)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_File)))
                {
                    JsonElement section;
                    if (doc.RootElement.TryGetProperty("int", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject()) s_Values[p.Name] = p.Value.GetInt32();
                    }
                    if (doc.RootElement.TryGetProperty("float", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            s_Values[p.Name] = p.Value.ValueKind == JsonValueKind.String
                                ? float.Parse(p.Value.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                                : p.Value.GetSingle();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("string", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject()) s_Values[p.Name] = p.Value.GetString();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + s_File + ": " + e.Message);
            }
        }

        static void Write()
        {
            Dictionary<string, object> values = Values;
            var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, options))
                {
                    w.WriteStartObject();
                    WriteSection<int>(w, "int", values, (x, v) => x.WriteNumberValue(v));
                    WriteSection<float>(w, "float", values, (x, v) =>
                    {
                        if (float.IsFinite(v)) x.WriteNumberValue(v);
                        else x.WriteStringValue(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    });
                    WriteSection<string>(w, "string", values, (x, v) => x.WriteStringValue(v));
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_File)));
                string temp = s_File + ".tmp";
                File.WriteAllBytes(temp, stream.ToArray());
                File.Move(temp, s_File, true);
            }
            s_Dirty = false;
        }

        static void WriteSection<T>(Utf8JsonWriter w, string name, Dictionary<string, object> values, Action<Utf8JsonWriter, T> write)
        {
            w.WriteStartObject(name);
            foreach (KeyValuePair<string, object> p in values)
            {
                if (!(p.Value is T)) continue;
                w.WritePropertyName(p.Key);
                write(w, (T)p.Value);
            }
            w.WriteEndObject();
        }
    }
}
