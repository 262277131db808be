// Stand-in for the WyrmTale JSON asset: the members that HiddenItem.cs, SceneModel.cs and EditorMain.cs
// call. A JSON is an object of named values (numbers, strings, booleans, JSON objects and JSON arrays);
// reading and writing the text is handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace WyrmTale
{
    public class JSON
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string key]
        {
            get { object v; return fields.TryGetValue(key, out v) ? v : null; }
            set { fields[key] = value; }
        }

        public string serialized
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) Write(writer, this);
                    return System.Text.Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            set
            {
                fields.Clear();
                using (JsonDocument doc = JsonDocument.Parse(value))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject()) fields[p.Name] = Read(p.Value);
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSON obj = new JSON();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.fields[p.Name] = Read(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    List<object> items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item));
                    if (items.TrueForAll(i => i is JSON)) return items.ConvertAll(i => (JSON)i).ToArray();
                    return items.ToArray();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) w.WriteNullValue();
            else if (v is JSON j)
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> p in j.fields) { w.WritePropertyName(p.Key); Write(w, p.Value); }
                w.WriteEndObject();
            }
            else if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (v is Array arr)
            {
                w.WriteStartArray();
                foreach (object item in arr) Write(w, item);
                w.WriteEndArray();
            }
            else w.WriteNumberValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
        }

        public int ToInt(string key) { return Convert.ToInt32(this[key] ?? 0, CultureInfo.InvariantCulture); }

        float ToFloat(string key) { return Convert.ToSingle(this[key] ?? 0, CultureInfo.InvariantCulture); }

        public string ToString(string key) { object v = this[key]; return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture); }

        public bool ToBoolean(string key) { object v = this[key]; return v is bool b ? b : v != null && Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0; }

        public JSON ToJSON(string key) { return this[key] as JSON ?? new JSON(); }

        public T[] ToArray<T>(string key)
        {
            object v = this[key];
            if (v is T[] typed) return typed;
            if (v is Array arr)
            {
                T[] result = new T[arr.Length];
                for (int i = 0; i < arr.Length; i++) result[i] = (T)arr.GetValue(i);
                return result;
            }
            return new T[0];
        }

        public static explicit operator Vector3(JSON json)
        {
            return new Vector3(json.ToFloat("x"), json.ToFloat("y"), json.ToFloat("z"));
        }

        public static explicit operator JSON(Vector3 v)
        {
            JSON json = new JSON();
            json["x"] = v.x;
            json["y"] = v.y;
            json["z"] = v.z;
            return json;
        }
    }
}
