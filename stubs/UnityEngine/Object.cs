// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object model
// (components, activation, Unity's "== null" after Destroy) and MonoBehaviour's Invoke and coroutine members.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Prefabs.Instantiate(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Prefabs.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Prefabs.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Prefabs.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Prefabs.Instantiate(original, parent, false, default, default);

        public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);
        /// <summary>
        /// Marks the root of the object's hierarchy, so a child or a component on a child keeps its
        /// whole root, unlike Unity, which applies this only to root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, template, blank, keep;
        public int layer { get; set; }
        string objTag = "Untagged";
        public string tag { get => objTag; set => objTag = value ?? "Untagged"; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            template = Engine.buildingTemplate;
            var t = new RectTransform();
            t.go = this;
            components.Add(t);
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        // A loaded prefab (template) is never in the scene, though its own flags may say active.
        public bool activeInHierarchy => !template && ActiveChain();
        internal bool ActiveChain()
        {
            if (destroyed) return false;
            for (var t = transform; t != null; t = t.parentT)
                if (!t.go.activeFlag) return false;
            return true;
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>
        /// A tag no object uses gives null in this stub, unlike Unity, which throws for a tag not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// On a blank object, asking for a missing engine component adds and returns a new one,
        /// unlike Unity, whose GetComponent returns null without adding anything.
        /// </summary>
        public Component GetComponent(Type type)
        {
            var c = Find(type);
            if (c == null && blank && Engine.IsEngineType(type)) c = AddComponent(Engine.Concrete(type));
            return c;
        }
        internal Component Find(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component GetComponentInChildren(Type type)
        {
            var list = new List<Component>();
            Collect(type, false, list, true);
            if (list.Count == 0 && blank && Engine.IsEngineType(type)) return AddComponent(Engine.Concrete(type));
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            var result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
            return result;
        }

        void Collect(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain()) return;
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return; }
            foreach (var child in transform.children.ToArray())
            {
                child.go.Collect(type, includeInactive, list, firstOnly);
                if (firstOnly && list.Count > 0) return;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        // The text this component shows, for the screen listing.
        internal virtual string Label => null;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) Engine.EnabledChanged(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
