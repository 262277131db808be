// Stand-in for the Unity engine: JsonUtility with Unity's rules (public and [SerializeField] fields of
// [Serializable] types, enums as numbers, lists and arrays, nested types), parsing on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Here any type, including one derived from Object, is created with Activator, whereas
            // Unity's FromJson rejects MonoBehaviour and ScriptableObject types and requires
            // FromJsonOverwrite for them.
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, Parse(json));
            return obj;
        }

        static JsonObject Parse(string json)
        {
            try
            {
                JsonObject o = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }) as JsonObject;
                if (o == null) throw new ArgumentException("JSON must represent an object type.");
                return o;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }

        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (IsList(t)) return !IsList(ElementType(t)) && Serializable(ElementType(t));
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.IsValueType || t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static JsonNode Write(object value, Type type)
        {
            if (type == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (type == typeof(float)) return JsonValue.Create((float)value);
            if (type == typeof(double)) return JsonValue.Create((double)value);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
            if (typeof(Object).IsAssignableFrom(type))
                return new JsonObject { ["instanceID"] = value == null ? 0 : ((Object)value).GetInstanceID() };
            if (IsList(type))
            {
                JsonArray arr = new JsonArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) arr.Add(Write(item, ElementType(type)));
                return arr;
            }
            // Each null class value is replaced by a new instance and then written out in full,
            // with no depth limit. A class holding a field of its own type therefore recurses
            // without end, whereas Unity's serializer stops nesting at ten levels.
            if (value == null) value = Activator.CreateInstance(type, true);
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            return obj;
        }

        static void Fill(object target, JsonObject json)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonNode node;
                if (!json.TryGetPropertyValue(f.Name, out node)) continue;
                object current = f.GetValue(target);
                f.SetValue(target, Read(node, f.FieldType, current));
            }
        }

        static object Read(JsonNode node, Type type, object current)
        {
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? null : current);
            if (type == typeof(string))
            {
                JsonElement e = node.GetValue<JsonElement>();
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (type.IsEnum) return Enum.ToObject(type, (long)Number(node));
            if (type == typeof(bool))
            {
                JsonElement e = node.GetValue<JsonElement>();
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            }
            if (type.IsPrimitive) return Convert.ChangeType(Number(node), type, CultureInfo.InvariantCulture);
            if (IsList(type))
            {
                JsonArray arr = node as JsonArray;
                Type et = ElementType(type);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (arr != null)
                    foreach (JsonNode item in arr) list.Add(Read(item, et, null));
                if (!type.IsArray) return list;
                Array result = Array.CreateInstance(et, list.Count);
                list.CopyTo(result, 0);
                return result;
            }
            object obj = current ?? Activator.CreateInstance(type, true);
            if (node is JsonObject o) Fill(obj, o);
            return obj;
        }

        static double Number(JsonNode node)
        {
            JsonElement e = node.GetValue<JsonElement>();
            if (e.ValueKind == JsonValueKind.Number) return e.GetDouble();
            if (e.ValueKind == JsonValueKind.String)
            {
                double d;
                return double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            if (e.ValueKind == JsonValueKind.True) return 1;
            return 0;
        }
    }
}
