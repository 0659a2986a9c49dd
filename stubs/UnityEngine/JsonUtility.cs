// Stand-in for UnityEngine.JsonUtility (Unity is not here).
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
    /// <summary>
    /// JSON with Unity's serializer rules: public and [SerializeField] fields only (no properties,
    /// no dictionaries), nested [Serializable] classes, List and arrays, enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        private static readonly JsonDocumentOptions sReadOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        /// <summary>The object's serialized fields as compact JSON ("" for null).</summary>
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        /// <summary>The object's serialized fields as JSON, indented if asked.</summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                SkipValidation = true
            };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>A new T read from JSON (T may not be an engine object).</summary>
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>A new instance of the type read from JSON.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object obj = Serialization.CreateObject(type);
            // Malformed JSON makes JsonDocument.Parse throw a System.Text.Json JsonException in
            // this stub, unlike Unity, whose JsonUtility throws an ArgumentException carrying a
            // JSON parse error message.
            using (JsonDocument doc = JsonDocument.Parse(json, sReadOptions))
            {
                ReadInto(doc.RootElement, obj);
            }
            return obj;
        }

        /// <summary>Overwrites the fields named in the JSON; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            // As in FromJson, malformed JSON throws a JsonException here rather than Unity's
            // ArgumentException.
            using (JsonDocument doc = JsonDocument.Parse(json, sReadOptions))
            {
                ReadInto(doc.RootElement, objectToOverwrite);
            }
        }

        // ---- reading ----

        internal static void ReadInto(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in Serialization.SerializedFields(target.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v))
                {
                    f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
                }
            }
            if (target is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
        }

        /// <summary>A value of type t read from JSON; existing is kept when the JSON does not fit.</summary>
        internal static object ReadValue(JsonElement v, Type t, object existing)
        {
            if (t == typeof(string))
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.String:
                        return v.GetString();
                    case JsonValueKind.Null:
                        return existing;
                    default:
                        return v.GetRawText();
                }
            }
            if (t == typeof(bool))
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.True:
                        return true;
                    case JsonValueKind.False:
                        return false;
                    case JsonValueKind.Number:
                        return v.GetDouble() != 0;
                    default:
                        return existing;
                }
            }
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    return Enum.ToObject(t, v.GetInt64());
                }
                if (v.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(t, v.GetString(), true);
                }
                return existing;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return ReadNumber(v, t, existing);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return existing;
            }
            Type element = Serialization.ElementType(t);
            if (element != null)
            {
                if (v.ValueKind != JsonValueKind.Array)
                {
                    return existing;
                }
                IList list;
                if (t.IsArray)
                {
                    list = Array.CreateInstance(element, v.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        list[i++] = ReadValue(item, element, null);
                    }
                }
                else
                {
                    list = (IList)Serialization.CreateObject(t);
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        list.Add(ReadValue(item, element, null));
                    }
                }
                return list;
            }
            if (Serialization.IsCustomType(t))
            {
                object target = existing ?? Serialization.CreateObject(t);
                ReadInto(v, target);
                return target;
            }
            return existing;
        }

        private static object ReadNumber(JsonElement v, Type t, object existing)
        {
            double d;
            if (v.ValueKind == JsonValueKind.Number)
            {
                if (t == typeof(long) && v.TryGetInt64(out long l))
                {
                    return l;
                }
                if (t == typeof(ulong) && v.TryGetUInt64(out ulong ul))
                {
                    return ul;
                }
                if (t == typeof(decimal))
                {
                    return v.GetDecimal();
                }
                d = v.GetDouble();
            }
            else if (v.ValueKind == JsonValueKind.String
                && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
            }
            else if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
            {
                d = v.ValueKind == JsonValueKind.True ? 1 : 0;
            }
            else
            {
                return existing ?? Activator.CreateInstance(t);
            }
            if (t == typeof(float))
            {
                return (float)d;
            }
            if (t == typeof(double))
            {
                return d;
            }
            if (t == typeof(decimal))
            {
                return (decimal)d;
            }
            if (t == typeof(char))
            {
                return (char)(long)d;
            }
            return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver)
            {
                receiver.OnBeforeSerialize();
            }
            w.WriteStartObject();
            foreach (FieldInfo f in Serialization.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type declared, int depth)
        {
            Type t = v != null ? v.GetType() : declared;
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? string.Empty);
                return;
            }
            if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
                return;
            }
            if (t.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return;
            }
            if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    w.WriteRawValue(double.IsNaN(d) ? "NaN" : (d > 0 ? "Infinity" : "-Infinity"), true);
                }
                else if (t == typeof(float))
                {
                    w.WriteNumberValue((float)v);
                }
                else
                {
                    w.WriteNumberValue(d);
                }
                return;
            }
            if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)v);
                return;
            }
            if (t == typeof(decimal))
            {
                w.WriteNumberValue((decimal)v);
                return;
            }
            if (t == typeof(char))
            {
                w.WriteNumberValue((char)v);
                return;
            }
            if (t.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v == null ? 0 : v.GetHashCode());
                w.WriteEndObject();
                return;
            }
            Type element = Serialization.ElementType(declared) ?? Serialization.ElementType(t);
            if (element != null)
            {
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v)
                    {
                        WriteValue(w, item, element, depth + 1);
                    }
                }
                w.WriteEndArray();
                return;
            }
            if (v == null)
            {
                if (depth < MaxDepth && Serialization.IsCustomType(declared))
                {
                    WriteObject(w, Serialization.CreateObject(declared), depth);
                }
                else
                {
                    w.WriteStartObject();
                    w.WriteEndObject();
                }
                return;
            }
            if (depth >= MaxDepth)
            {
                w.WriteStartObject();
                w.WriteEndObject();
                return;
            }
            WriteObject(w, v, depth);
        }
    }
}
