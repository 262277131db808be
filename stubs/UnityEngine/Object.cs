// Stand-in for the Unity engine: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour.
// Objects live in a hierarchy of Transforms; messages are called by name through the Player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++nextId;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDead; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsDead;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return id; }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Player.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = Cloner.TransformOf(target);
            // Unity's DontDestroyOnLoad only works on a root GameObject or a component on one, and
            // warns otherwise; this stub marks the root of the target's hierarchy instead, so the
            // whole hierarchy survives a scene load.
            if (t != null) t.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal Transform transformField;
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = Player.BuildingAsset;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObjectField = this;
            transformField = t;
            components.Add(t);
            if (!isAsset) Player.AddRoot(this);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active) return false;
                Transform p = transformField.parentField;
                return p == null || p.gameObjectField.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive) Player.Activate(this);
            else if (wasActive && !nowActive) Player.Deactivate(this);
        }


        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transformField is RectTransform) return transformField;
                RectTransform rt = new RectTransform();
                rt.gameObjectField = this;
                transformField.CopyTo(rt);
                components[0] = rt;
                transformField = rt;
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return transformField.FindInChildren<T>(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && Player.Call(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                // A path walks the hierarchy: from a root when it starts with '/', else from any object
                // named like its first part. It finds the object even when it is switched off, so the
                // game can switch it back on.
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = path.Substring(0, slash);
                foreach (GameObject start in name.StartsWith("/") ? Player.Roots() : Player.AllObjects())
                {
                    if (start.name != first) continue;
                    Transform found = start.transformField.Find(path.Substring(slash + 1));
                    if (found != null) return found.gameObjectField;
                }
                return null;
            }
            foreach (GameObject go in Player.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;

        internal override bool IsDead { get { return destroyed || ReferenceEquals(gameObjectField, null) || gameObjectField.destroyed; } }

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField == null ? null : gameObjectField.transformField; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return transform.FindInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        [NonSerialized] internal bool awoken, started, onEnabled;

        internal virtual void Enabled() { }
        internal virtual void Disabled() { }
        internal virtual void Tick() { }

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Player.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && !IsDead && gameObjectField.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Player.FindMethod(GetType(), methodName, 0);
            return m == null ? null : Player.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { Player.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { Player.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Player.CancelInvoke(this); }
        public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's RequireComponent also has m_Type1 and m_Type2 and constructors that take up to
        /// three types; this stub keeps one type per attribute, so AddComponent adds only that
        /// type.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
