// Stand-in for Unity's JsonUtility (no engine here), on System.Text.Json: Unity's rules — the fields that
// Unity serializes (public or [SerializeField]) of the object and of nested [Serializable] classes/structs,
// arrays and List<T>; no dictionaries, no properties; enums as numbers; a null string is written "", a null
// list/array [], a null nested object as a default one; Object references as {"instanceID":n} (not read back).
// ISerializationCallbackReceiver: OnBeforeSerialize before writing, OnAfterDeserialize after reading.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            // Any Object other than a MonoBehaviour throws here, including a ScriptableObject,
            // whereas Unity's ToJson also writes the serialized fields of a ScriptableObject.
            if (typeof(Object).IsAssignableFrom(t) && !(obj is MonoBehaviour))
            {
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            }
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray || obj is IList) return "{}";
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(w, obj, t, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException("type");
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                object obj = Cloner.Create(type);
                ReadObject(doc.RootElement, obj, type, 0);
                return obj;
            }
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            var receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null) receiver.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = value as Object;
                w.WriteStartObject();
                w.WriteNumber("instanceID", o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
                return;
            }
            if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
                return;
            }
            if (type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (type == typeof(float)) w.WriteNumberValue((float)value);
                else w.WriteNumberValue(d);
                return;
            }
            if (type == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
                return;
            }
            if (type == typeof(char))
            {
                w.WriteNumberValue((int)(char)value);
                return;
            }
            if (type.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                var items = value as IList;
                if (items != null)
                {
                    foreach (object item in items) WriteValue(w, item, element, depth + 1);
                }
                w.WriteEndArray();
                return;
            }
            if (depth >= MaxDepth)
            {
                w.WriteStartObject();
                w.WriteEndObject();
                return;
            }
            WriteObject(w, value ?? Cloner.Create(type), type, depth + 1);
        }

        // ---- reading ----

        static void ReadObject(JsonElement e, object obj, Type type, int depth)
        {
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                object value;
                if (TryRead(v, f.FieldType, f.GetValue(obj), depth, out value)) f.SetValue(obj, value);
            }
            var receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null) receiver.OnAfterDeserialize();
        }

        /// <summary>The value of type t in v; false (field left as it is) when v does not fit t.</summary>
        static bool TryRead(JsonElement v, Type t, object current, int depth, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) value = v.GetString();
                else if (v.ValueKind == JsonValueKind.Null) value = "";
                else if (v.ValueKind == JsonValueKind.Number || v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) value = v.GetRawText();
                else return false;
                return true;
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) value = v.GetBoolean();
                else if (v.ValueKind == JsonValueKind.Number) value = v.GetDouble() != 0;
                else return false;
                return true;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                double d;
                if (v.ValueKind == JsonValueKind.Number) d = v.GetDouble();
                else if (v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
                else if (v.ValueKind == JsonValueKind.String && t.IsEnum && Enum.IsDefined(t, v.GetString()))
                {
                    value = Enum.Parse(t, v.GetString());
                    return true;
                }
                else return false;
                if (t.IsEnum)
                {
                    value = Enum.ToObject(t, (long)d);
                    return true;
                }
                if (t == typeof(float)) value = (float)d;
                else if (t == typeof(double)) value = d;
                else if (t == typeof(long) && v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out long l)) value = l;
                else if (t == typeof(ulong) && v.ValueKind == JsonValueKind.Number && v.TryGetUInt64(out ulong ul)) value = ul;
                else if (t == typeof(char)) value = (char)(int)d;
                else value = Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                return true;
            }
            Type element = SerializedFields.ElementType(t);
            if (element != null)
            {
                int n = v.ValueKind == JsonValueKind.Array ? v.GetArrayLength() : 0;
                if (v.ValueKind != JsonValueKind.Array && v.ValueKind != JsonValueKind.Null) return false;
                IList list = t.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < n; i++)
                {
                    object item;
                    if (!TryRead(v[i], element, null, depth + 1, out item)) item = Default(element, depth + 1);
                    if (t.IsArray) list[i] = item;
                    else list.Add(item);
                }
                value = list;
                return true;
            }
            if (v.ValueKind != JsonValueKind.Object || depth >= MaxDepth) return false;
            object obj = t.IsValueType ? current ?? Activator.CreateInstance(t) : Cloner.Create(t);
            ReadObject(v, obj, t, depth + 1);
            value = obj;
            return true;
        }

        static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || depth >= MaxDepth) return null;
            return Cloner.Create(t);
        }
    }
}
