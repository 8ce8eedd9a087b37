// Stands in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 660, 661

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string nm;

        public string name
        {
            get { return this is Component c ? ((Object)c.go).nm : nm; }
            set { if (this is Component c) ((Object)c.go).nm = value; else nm = value; }
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool x = a is null || a.destroyed, y = b is null || b.destroyed;
            return x || y ? x && y : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, default); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj is object)
                Engine.doomed.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        /// <summary>
        /// For a child this marks the root of its hierarchy as kept, unlike Unity, which keeps only
        /// root objects and just warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.up is object)
                t = t.up;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, tpl, kept, busy;
        internal readonly int id = ++Engine.made;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new RectTransform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        internal bool Tpl { get { return tpl || transform.up is object && transform.up.gameObject.Tpl; } }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy { get { return selfActive && (transform.up is null || transform.up.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (selfActive == value)
                return;
            if (busy) {
                Debug.LogError("GameObject is already being activated or deactivated.");
                return;
            }
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.Note(this, (value ? "shown " : "hidden ") + Engine.PathOf(this));
            Engine.Moved(this, was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        // Searches this object whatever its state, and the children whose own flag is on.
        public T[] GetComponentsInChildren<T>()
        {
            var l = new List<T>();
            Collect(l);
            return l.ToArray();
        }

        void Collect<T>(List<T> l)
        {
            l.AddRange(comps.OfType<T>());
            foreach (Transform c in transform.children)
                if (c.gameObject.selfActive)
                    c.gameObject.Collect(l);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour b && !Engine.building && !Tpl && activeInHierarchy)
                Engine.Enable(b);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b)
                Engine.behaviours.Add(b);
            return c;
        }

        public void SendMessage(string methodName)
        {
            if (activeInHierarchy)
                foreach (Component c in comps.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed)
                        Engine.Call(b, methodName);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    // Position is the parent's position plus the local one; scale and rotation are kept, not applied.
    public class Transform : Component
    {
        internal Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return up is null ? localPosition : up.position + localPosition; }
            set { localPosition = up is null ? value : value - up.position; }
        }

        /// <summary>
        /// Gives the local rotation and ignores every parent, unlike Unity, where rotation combines
        /// the rotations of all parents.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform parent { get { return up; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 w = position;
            bool was = gameObject.activeInHierarchy;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
            if (worldPositionStays)
                position = w;
            Engine.Moved(gameObject, was);
        }

        /// <summary>
        /// Every root object reports index 0 here and ignores a new index, unlike Unity, which
        /// keeps root objects in an order within their scene.
        /// </summary>
        public int GetSiblingIndex() { return up?.children.IndexOf(this) ?? 0; }

        public void SetSiblingIndex(int index)
        {
            if (up is null)
                return;
            up.children.Remove(this);
            up.children.Insert(Math.Min(index, up.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    // Every object gets one, so a field of this type can be filled from any object.
    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (!(this is MonoBehaviour b))
                    return;
                if (value && !Engine.building && !go.Tpl && go.activeInHierarchy)
                    Engine.Enable(b);
                else if (!value)
                    Engine.Off(b, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started, on;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = this };
            r.stack.Push(routine);
            Engine.routines.Add(r);
            Engine.Step(r);
            return r;
        }

        public void StopAllCoroutines() { Engine.Stop(this); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Made with its constructor only, unlike Unity, whose CreateInstance also calls Awake and
        /// OnEnable on the new object.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
