// Stand-in for the Unity engine: the frame loop, the lifecycle messages, coroutines, Time and the
// host-only EngineHost that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal int frame;
        internal double until;
        internal bool done;
    }
    /// <summary>Waits that many seconds of game (scaled) time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static double t;
        internal static float dt, udt, scale = 1;
        public static float time => (float)t;
        public static float deltaTime => dt;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// This is fixed at 0.02 and has no setter; in Unity 0.02 is only the default and the
        /// property can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>0 freezes game time, physics and WaitForSeconds.</summary>
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        internal static void Reset() { t = 0; dt = udt = 0; scale = 1; }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> comps = new();
        internal static readonly List<MonoBehaviour> scripts = new();
        internal static readonly List<Object> pendingDestroy = new();
        static readonly List<MonoBehaviour> pendingStart = new();
        internal static readonly List<Coroutine> cos = new();
        internal static int frame;
        static double physicsTime;

        // ---- messages: a method of that name, any visibility, in the class or a base class (cached per type)
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var r)) return r;
            for (var t = type; r == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var l = new List<MethodInfo>();
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1) l.Add(m);
                if (l.Count > 0) r = l.ToArray();
            }
            return methods[(type, name)] = r;
        }

        /// <summary>Calls the message on m; false when m has no such method.</summary>
        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            var ms = Methods(m.GetType(), name);
            if (ms == null) return false;
            MethodInfo zero = null, one = null;
            foreach (var mi in ms)
            {
                var ps = mi.GetParameters();
                if (ps.Length == 0) zero ??= mi;
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = mi;
            }
            // with an argument the one-parameter method comes first, else the parameterless one
            MethodInfo pick = arg != null && one != null || zero == null ? one : zero;
            if (pick == null) return false;
            try { pick.Invoke(m, pick == one ? new[] { arg } : null); }
            catch (TargetInvocationException x) { LogException(x.InnerException ?? x); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object arg)
        {
            if (g is null || !g.activeInHierarchy) return false;
            bool found = false;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) found |= Call(m, name, arg);
            return found;
        }

        /// <summary>Logged as Unity does, and the frame goes on (the stack is cut where the engine called in).</summary>
        internal static void LogException(Exception e)
        {
            var l = new List<string>();
            foreach (var s in e.ToString().Split('\n')) { if (s.Contains("System.Reflection.") || s.Contains("InvokeStub_")) break; l.Add(s.TrimEnd()); }
            Debug.LogError(string.Join("\n", l));
        }

        // ---- lifecycle
        internal static void EnableComp(Component c)
        {
            if (!(c is Behaviour b) || b.en) c.OnEngineEnable();
            if (c is MonoBehaviour m)
            {
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                    if (m.destroyed || !m.go.activeInHierarchy) return;
                }
                if (m.en && !m.on)
                {
                    m.on = true;
                    Call(m, "OnEnable");
                    if (!m.started) pendingStart.Add(m);
                }
            }
        }

        internal static void DisableComp(Component c)
        {
            if (c is MonoBehaviour m && m.on) { m.on = false; Call(m, "OnDisable"); }
            c.OnEngineDisable();
        }

        /// <summary>g has just become active in the hierarchy: Awake and OnEnable, component by component.</summary>
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!c.destroyed) EnableComp(c);
            }
            foreach (var k in g.tr.kids.ToArray())
                if (g.activeInHierarchy && k.go.act && !k.go.destroyed) Activate(k.go);
        }

        /// <summary>g has just become inactive in the hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                DisableComp(c);
                if (c is MonoBehaviour m) StopAll(m);
            }
            foreach (var k in g.tr.kids.ToArray()) if (k.go.act) Deactivate(k.go);
        }

        internal static void StopAll(MonoBehaviour m) { foreach (var c in cos) if (ReferenceEquals(c.owner, m)) c.done = true; }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Drop(g, true);
                g.tr.p?.kids.Remove(g.tr);
            }
            else if (o is Component c)
            {
                if (c.go.activeInHierarchy) DisableComp(c);
                if (c is MonoBehaviour m) { StopAll(m); if (m.awoken) Call(m, "OnDestroy"); scripts.Remove(m); }
                c.go.comps.Remove(c);
                comps.Remove(c);
                c.destroyed = true;
            }
        }

        static void Drop(GameObject g, bool messages)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour m) { StopAll(m); if (messages && m.awoken) Call(m, "OnDestroy"); scripts.Remove(m); }
                comps.Remove(c);
                c.destroyed = true;
            }
            foreach (var k in g.tr.kids.ToArray()) Drop(k.go, messages);
            objects.Remove(g);
            g.destroyed = true;
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var a = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in a) DestroyNow(o);
            }
        }

        // ---- coroutines
        internal static Coroutine StartCo(MonoBehaviour m, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, root = routine };
            cos.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>
        /// Any yielded value other than WaitForSeconds resumes the routine on the next frame,
        /// including a nested IEnumerator, a Coroutine, WaitForEndOfFrame or WaitForFixedUpdate.
        /// Unity instead runs a yielded IEnumerator as a nested routine, waits for a yielded
        /// Coroutine to finish, and resumes the others at the end of the frame or after the next
        /// fixed step.
        /// </summary>
        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.root.MoveNext(); }
            catch (Exception x) { c.done = true; LogException(x); return; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            c.frame = frame;
            // null, a number or a WWW (done at once): the next frame
            c.until = c.root.Current is WaitForSeconds w ? Time.t + w.seconds : 0;
        }

        static bool Ready(Coroutine c) => frame > c.frame && Time.t >= c.until - 1e-6;

        // ---- one frame
        static void CallAll(string name)
        {
            foreach (var m in scripts.ToArray())
                if (m.started && m.en && !m.destroyed && m.go.activeInHierarchy) Call(m, name);
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.udt = dt;
            Time.dt = dt * Time.scale; Time.t += Time.dt;
            FlushDestroy();
            for (int i = 0; i < 10 && pendingStart.Count > 0; i++)
            {
                var a = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var m in a)
                    if (!m.started && m.on && !m.destroyed && m.go.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            }
            physicsTime += Time.dt;
            // No FixedUpdate message is sent for these steps, unlike Unity, which calls
            // FixedUpdate on every active, enabled script before each fixed step.
            while (physicsTime >= Time.fixedDeltaTime - 1e-7)
            {
                physicsTime -= Time.fixedDeltaTime;
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            CallAll("Update");
            foreach (var c in cos.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                else if (Ready(c)) Advance(c);
            }
            cos.RemoveAll(c => c.done);
            foreach (var c in comps.ToArray())
            {
                if (c is Animation a) a.Tick();
                else if (c is AudioSource s) s.Tick();
            }
            CallAll("LateUpdate");
            FlushDestroy();
            Input.EndFrame();
        }

        /// <summary>Drops every object without messages and puts the engine back to its start state.</summary>
        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed) Drop(g, false);
            objects.Clear(); comps.Clear(); scripts.Clear();
            pendingDestroy.Clear(); pendingStart.Clear(); cos.Clear();
            frame = 0; physicsTime = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            LayerMask.Reset();
            PlayerPrefs.Forget();
        }
    }

    /// <summary>Host-only: used by example/ and tests/, never by src/.</summary>
    public static class EngineHost
    {
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;

        /// <summary>Output("[game time] text").</summary>
        public static void Report(string text) => Output?.Invoke("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + text);

        /// <summary>One frame of 1/60 s: Start for new components, physics, Update, coroutines,
        /// animations and sounds, LateUpdate, then the frame's input is cleared.</summary>
        public static void Step() => Engine.Frame(1f / 60f);
        public static void Run(float seconds) { for (long i = (long)Math.Round(seconds * 60); i > 0; i--) Step(); }

        public static void KeyDown(KeyCode key) => Input.keys.Add(key);
        public static void TouchDown(Vector2 screen) { Input.mousePosition = screen; Input.held = Input.down = true; }
        public static void TouchMove(Vector2 screen) => Input.mousePosition = screen;
        public static void TouchUp() => Input.held = false;

        /// <summary>OnPointerClick on every enabled IPointerClickHandler component of an active go.</summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            var e = new PointerEventData();
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is IPointerClickHandler h) || c.destroyed || c is Behaviour b && !b.enabled || !go.activeInHierarchy) continue;
                try { h.OnPointerClick(e); } catch (Exception x) { Engine.LogException(x); }
            }
        }

        /// <summary>OnApplicationPause(paused) to every MonoBehaviour of every active object.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var g in Engine.objects.ToArray()) Engine.Send(g, "OnApplicationPause", paused);
        }

        /// <summary>Drops all objects (no messages), time back to 0, timeScale 1, input cleared,
        /// no named or ignored layers, no contacts, PlayerPrefs reloaded on next use.</summary>
        public static void Reset() { Engine.Reset(); QuitRequested = false; }
    }
}
