// Stand-in for the Unity engine: UnityEvent, pointer-click handling and CanvasRenderer.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Holds the alpha that a Graphic's fade changes.</summary>
    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float a) => alpha = a;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        /// <summary>A copy whose listeners on a mapped target are bound to the target's copy (Instantiate).</summary>
        internal abstract UnityEventBase CloneRemapped(Func<object, object> map);
        /// <summary>
        /// Unity's Instantiate drops listeners that were added with AddListener. This copy keeps
        /// every listener and rebinds only those whose target the map turns into another object.
        /// </summary>
        internal UnityEventBase Remap(Func<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.ConvertAll(d =>
            {
                Delegate r = null;
                foreach (var s in d.GetInvocationList())
                {
                    object t = s.Target, m = t == null || s.Method.IsStatic ? t : map(t);
                    r = Delegate.Combine(r, ReferenceEquals(m, t) || m == null ? s : Delegate.CreateDelegate(s.GetType(), m, s.Method));
                }
                return r;
            });
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
        internal override UnityEventBase CloneRemapped(Func<object, object> map) => Remap(map);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
        internal override UnityEventBase CloneRemapped(Func<object, object> map) => Remap(map);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public class PointerEventData { }
}
