// Stand-in for the Unity engine: objects, game objects and their copies, as src/ uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string ownName;
        internal bool destroyed;

        public virtual string name { get { return ownName; } set { ownName = value; } }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the name is returned, while Unity appends the type in brackets.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Copies a game object's whole hierarchy (src/ copies game objects only).</summary>
        public static Object Instantiate(Object original)
        {
            return Engine.Copy((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here, while Unity waits until the end of the
            // current frame.
            if (obj is GameObject go) Engine.DestroyObject(go);
            else if (obj is Component c && c) { c.gameObject.GetComponents().Remove(c); c.destroyed = true; }
            else if (obj is object) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child's root is kept instead, while Unity only keeps root objects and warns for
            // any other.
            if (go) go.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal bool kept, inScene, activeState = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (register) Engine.Register(this);
        }

        internal List<Component> GetComponents() { return components; }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeState; } }
        public bool activeInHierarchy { get { return inScene && activeState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            if (activeState == value) return;
            bool was = activeInHierarchy;
            activeState = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = components.Where(c => type.IsInstanceOfType(c)).ToList();
            foreach (Transform child in transform.Children())
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (activeInHierarchy && !Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (activeInHierarchy && !Broadcast(methodName) && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName)
        {
            bool received = Deliver(methodName, null);
            foreach (Transform child in transform.Children())
                if (child.gameObject.activeSelf) received |= child.gameObject.Broadcast(methodName);
            return received;
        }

        bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(mb, methodName, value, true);
            return received;
        }

        public static GameObject Find(string name)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }
}
