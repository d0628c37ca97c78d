// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject. The lifecycle and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal readonly int id = ++ids;
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Destroyed at the end of the frame (or at the start of the next frame when called between frames).</summary>
        public static void Destroy(Object obj) { if (!(obj is null)) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Empty here, unlike Unity, where it keeps the object alive through a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original) => Cloner.Instantiate(original);

        /// <summary>First component of that type on an active object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Engine.comps) if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (var c in Engine.comps) if (c is T t && c.gameObject.activeInHierarchy) r.Add(t);
            return r.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal bool act = true;
        internal Transform tr;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => act;
        public bool activeInHierarchy => act && !destroyed && (tr.p is null || tr.p.go.activeInHierarchy);

        /// <summary>Activation: Awake and OnEnable per component; deactivation: OnDisable, coroutines stopped.</summary>
        public void SetActive(bool value)
        {
            if (act == value || destroyed) return;
            bool was = activeInHierarchy;
            act = value;
            if (was == activeInHierarchy) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Engine.comps.Add(c);
            if (c is MonoBehaviour m) Engine.scripts.Add(m);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform) return tr;
                var rt = new RectTransform();
                rt.TakeOver(tr);
                comps.Remove(tr); Engine.comps.Remove(tr); tr.destroyed = true;
                tr = rt;
                Attach(rt);
                comps.Remove(rt); comps.Insert(0, rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) Engine.EnableComp(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }

        /// <summary>Calls the method of that name (any visibility) on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>An active object by name, or by path ("Canvas/Home/Play").</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (var g in Engine.objects)
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                Transform t = g.tr;
                for (int i = 1; i < parts.Length && t != null; i++) { t = t.Find(parts[i]); if (t != null && !t.go.act) t = null; }
                if (t != null) return t.go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        /// <summary>Engine components: what happens when they are enabled or disabled (or their object activated or deactivated).</summary>
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (!go.activeInHierarchy) return;
                if (value) Engine.EnableComp(this); else Engine.DisableComp(this);
            }
        }
        public bool isActiveAndEnabled => en && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on; // on: OnEnable called, OnDisable not yet

        /// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        /// <summary>Stops only the coroutine running that very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.cos) if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the instance here, whereas Unity's CreateInstance also calls Awake and
        /// OnEnable on the new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }
}
