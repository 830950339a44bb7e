// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): plain C#, no rendering and no physics. Lifecycle messages
// (Awake, OnEnable, OnDisable) are sent as the engine sends them; frames are run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        // A destroyed object compares equal to null, as in the engine.
        internal virtual bool dead => false;

        public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var root = original as GameObject ?? (original as Component)?.gameObject;
            // Unity copies the serialized data of such an object; here lists and other references
            // are shared with the original.
            if (root is null) return (T)original.MemberwiseClone();
            var map = new Dictionary<object, object>();
            foreach (var go in root.Hierarchy())
            {
                // MemberwiseClone copies every field, serialized or not, while Unity's Instantiate
                // carries over only serialized state.
                map[go] = go.MemberwiseClone();
                foreach (var c in go.components) map[c] = c.MemberwiseClone();
            }
            foreach (var clone in map.Values)
            {
                for (var t = clone.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(clone, Repoint(f.GetValue(clone), map));
                if (clone is MonoBehaviour b) b.awoken = b.started = b.live = false;
            }
            var copy = (GameObject)map[root];
            copy.name = root.name + "(Clone)";
            copy.transform.parentField = parent;
            parent?.children.Add(copy.transform);
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (var go in map.Values.OfType<GameObject>()) GameObject.scene.Add(go);
            copy.Refresh();
            return (T)map[original];
        }

        // References into the cloned hierarchy point to the clones; lists and arrays are copied.
        static object Repoint(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (var i = 0; i < a.Length; i++) array.SetValue(Repoint(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(Repoint(item, map));
                    return list;
                case IDictionary d:
                    var dictionary = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) dictionary[e.Key] = Repoint(e.Value, map);
                    return dictionary;
                default:
                    return value;
            }
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                EngineLoop.delayed.Add((obj, Time.time + t));
                return;
            }
            // A component, destroyed now or after a delay, fails this cast, while Unity removes
            // just that component.
            var go = (GameObject)obj;
            if (go.dead) return;
            // Removal is immediate and no OnDestroy is sent; Unity finishes destruction after the
            // current Update and calls OnDestroy.
            foreach (var g in go.Hierarchy())
            {
                g.inScene = false;
                GameObject.scene.Remove(g);
            }
            go.Refresh();
            go.transform.parent?.children.Remove(go.transform);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        internal override bool dead => !inScene;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => inScene && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is dropped silently; Unity's default SendMessage
            // logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(methodName, value);
        }

        internal List<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy())).ToList();

        internal void Refresh()
        {
            foreach (var g in Hierarchy())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) b.Refresh();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => gameObject.dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public override bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; Refresh(); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            // On an inactive object the first Step returns false and the coroutine is quietly
            // dropped; Unity refuses to start it and logs an error.
            if (coroutine.Step()) EngineLoop.coroutines.Add(coroutine);
            return coroutine;
        }

        internal void Refresh()
        {
            if (gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            var on = gameObject.activeInHierarchy && enabled;
            if (on == live) return;
            live = on;
            Send(on ? "OnEnable" : "OnDisable");
        }

        internal void Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Stored per object: moving a parent does not move its children, unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }

        // 2D: the rotation is an angle about z.
        public Vector3 up
        {
            get => new Vector2(-MathF.Sin(rotation.z), MathF.Cos(rotation.z));
            set => rotation = new Quaternion { z = MathF.Atan2(-value.x, value.y) };
        }

        public Transform parent
        {
            get => parentField;
            set
            {
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
                gameObject.Refresh();
            }
        }

        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }
}
