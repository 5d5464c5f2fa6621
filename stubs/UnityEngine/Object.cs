// Stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // Like Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => EngineHost.ScheduleDestroy(obj, -1);
        public static void Destroy(Object obj, float t) => EngineHost.ScheduleDestroy(obj, t);

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                    parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    return;   // Unity refuses to destroy a Transform on its own
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.inWorld = false;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            // The game only copies GameObjects.
            GameObject go = original as GameObject;
            // Only GameObjects can be copied here, and any other original casts to null. Unity
            // also instantiates a component, by copying its whole GameObject and returning the
            // copied component.
            return (T)(Object)Cloner.CloneTree(go, go.name + "(Clone)", true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override string GetName() => gameObject.name;
        internal override void SetName(string value) => gameObject.name = value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal long lastFrame;
        internal double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs the routine up to its next yield: null waits a frame, WaitForSeconds that many seconds.
        internal void Advance()
        {
            lastFrame = EngineHost.frame;
            waitUntil = 0;
            if (!routine.MoveNext())
                done = true;
            else if (routine.Current is WaitForSeconds wait)
                waitUntil = EngineHost.now + wait.seconds;
        }

        internal bool Ready => lastFrame != EngineHost.frame && EngineHost.now + 1e-6 >= waitUntil;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            co.Advance();
            if (!co.done)
                EngineHost.coroutines.Add(co);
            return co;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Game scripts declare Awake/Start/Update as plain (often private) methods, so they are found by name.
        internal void SendMessage(string method)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                       | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, method)] = info;
            }
            // Only this component receives the call, and a missing method is skipped silently.
            // Unity's SendMessage goes to every MonoBehaviour on the GameObject and by default
            // reports a message with no receiver as an error.
            if (info == null)
                return;
            info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inWorld;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            // The new object gets a RectTransform, while in Unity a GameObject made with new gets
            // a plain Transform.
            AddComponentOfType(typeof(RectTransform), false);
        }

        // Bare object without a transform; live ones join the world, others are templates.
        internal GameObject(string name, bool live)
        {
            this.name = name;
            if (live)
                EngineHost.Register(this);
        }

        internal static GameObject CreateTemplate(string name)
        {
            var go = new GameObject(name, false);
            go.AddComponentOfType(typeof(RectTransform), false);
            return go;
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parentTransform;
                return active && (parent == null ? inWorld : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Only sets the flag. Unity also calls OnEnable or OnDisable on the scripts when the
        /// object's active state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponentOfType(typeof(T), true);

        internal Component AddComponentOfType(Type type, bool awake)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Awake runs even when the GameObject is inactive, unlike Unity, which delays Awake
            // until the object first becomes active.
            if (awake && c is MonoBehaviour mb)
                mb.SendMessage("Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        // Self first, then active children depth-first (inactive children are skipped, as Unity's default).
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.active)
                    continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    // Deep copy of a GameObject tree for Instantiate and for nested views.
    internal static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();


        internal static GameObject CloneTree(GameObject original, string name, bool live)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyNode(original, null, live, map);
            copy.name = name;
            foreach (Object o in map.Values)
                if (o is Component c)
                    RemapFields(c, map);
            if (live)
                foreach (Object o in map.Values)
                    if (o is MonoBehaviour mb)
                        mb.SendMessage("Awake");
            return copy;
        }

        static GameObject CopyNode(GameObject original, Transform parent, bool live, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, live) { active = original.active };
            map[original] = go;
            foreach (Component c in original.components)
            {
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb)
                    mb.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            Transform t = go.transform;
            t.parentTransform = parent;
            t.children = new List<Transform>();
            if (parent != null)
                parent.children.Add(t);
            foreach (Transform child in original.transform.children)
                CopyNode(child.gameObject, t, live, map);
            return go;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                    f.SetValue(c, mapped);
                else if (value is UnityEvent ev)
                    f.SetValue(c, ev.Copy());
            }
        }

        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                    | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
                        list.Add(f);
            fieldCache[type] = list;
            return list;
        }
    }
}
