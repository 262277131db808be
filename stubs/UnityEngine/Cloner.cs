// Stand-in for the Unity engine: Instantiate. It copies a whole hierarchy with its components and their
// serialized field values, re-pointing references to objects inside the copy, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Transform TransformOf(Object o)
        {
            if (o is GameObject go) return go.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObjectField;
            if (source == null)
            {
                // Unity's Instantiate copies the serialized fields of an asset such as a
                // ScriptableObject, but this stub only creates a new instance of the same type,
                // leaving its fields at their defaults and setting just the name.
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Player.BeginBuild();
            GameObject copy;
            try
            {
                copy = CopyObjects(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                copy.transform.SetParent(parent, false);
                if (worldPositionStays && parent != null)
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
            }
            finally { Player.EndBuild(); }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            bool rect = source.transform is RectTransform;
            bool wasAsset = Player.BuildingAsset;
            Player.BuildingAsset = false;
            GameObject copy = new GameObject(source.name, rect);
            Player.BuildingAsset = wasAsset;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectField = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.IsDead) continue;
                GameObject cc = CopyObjects(child.gameObjectField, map);
                Player.RemoveRoot(cc);
                cc.transform.parentField = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Unity's rule: public fields and [SerializeField] fields, not [NonSerialized] ones.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                bool engine = IsEngineType(f.DeclaringType);
                if (!engine && !IsSerialized(f)) continue;
                if (f.IsInitOnly && !engine) continue;
                object value = f.GetValue(from);
                bool ok;
                object copied = CopyValue(value, map, engine, out ok);
                if (ok) f.SetValue(to, copied);
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool engine, out bool ok)
        {
            ok = true;
            if (value == null) return null;
            if (value is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            // Unity copies a [Serializable] struct field by field and re-points any object
            // references inside it that lead into the cloned hierarchy, but here every value type
            // is returned as it is, so references held inside a struct still point at the source
            // objects.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is UnityEventBase ev) return ev.CloneWith(o => { object m; return map.TryGetValue(o, out m) ? (Object)m : o; });
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, engine, out ok), i);
                ok = true;
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, engine, out ok));
                ok = true;
                return copy;
            }
            // The game's [Serializable] classes, and the engine's own (an EventTrigger's entries), are copied;
            // the engine's other references (an Animator's clips) are shared, as they do not change.
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && (!engine || IsEngineType(t)))
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Fields(t))
                {
                    if (!IsSerialized(f)) continue;
                    bool fieldOk;
                    object v = CopyValue(f.GetValue(value), map, false, out fieldOk);
                    if (fieldOk) f.SetValue(copy, v);
                }
                return copy;
            }
            ok = engine;
            return value;
        }
    }
}
