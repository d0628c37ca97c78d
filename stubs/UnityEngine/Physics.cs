// Stand-in for the Unity engine: plain 2D physics. Bodies move by velocity and gravity; colliders
// are axis-aligned boxes and circles; overlaps send the collision and trigger messages (no response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse = 1 }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new(); // value: trigger
        internal static void Reset() => contacts.Clear();

        /// <summary>One physics step: integrate, then Enter / Stay / Exit messages for the overlapping pairs.</summary>
        internal static void Simulate(float dt)
        {
            var cols = new List<Collider2D>();
            foreach (var c in Engine.comps.ToArray())
            {
                if (c is Rigidbody2D b && !b.isKinematic && b.gameObject.activeInHierarchy)
                {
                    b.velocity += gravity * b.gravityScale * dt;
                    var p = b.transform.position;
                    b.transform.position = new Vector3(p.x + b.velocity.x * dt, p.y + b.velocity.y * dt, p.z);
                }
                else if (c is Collider2D col && col.isActiveAndEnabled) cols.Add(col);
            }
            var rbs = cols.ConvertAll(c => c.attachedRigidbody);
            var shapes = cols.ConvertAll(Shape);
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = rbs[i], rb = rbs[j];
                    if (ra is null && rb is null || ReferenceEquals(ra, rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // contacts need a dynamic body; triggers need any body
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb) || !Overlap(shapes[i], shapes[j])) continue;
                    now[a.id < b.id ? (a, b) : (b, a)] = trigger;
                }
            var old = contacts;
            contacts = now;
            foreach (var kv in old)
                if (!now.TryGetValue(kv.Key, out var t) || t != kv.Value) Send(kv.Key, kv.Value, "Exit");
            foreach (var kv in now)
                Send(kv.Key, kv.Value, !old.TryGetValue(kv.Key, out var t) || t != kv.Value ? "Enter" : "Stay");
        }

        static bool Dynamic(Rigidbody2D r) => !(r is null) && !r.isKinematic;

        static void Send((Collider2D a, Collider2D b) k, bool trigger, string phase)
        {
            if (trigger)
            {
                if (phase == "Stay") return;
                Engine.Send(k.a.gameObject, "OnTrigger" + phase + "2D", k.b);
                Engine.Send(k.b.gameObject, "OnTrigger" + phase + "2D", k.a);
                return;
            }
            Rigidbody2D ra = k.a.attachedRigidbody, rb = k.b.attachedRigidbody;
            Vector2 va = ra is null ? Vector2.zero : ra.velocity, vb = rb is null ? Vector2.zero : rb.velocity;
            Engine.Send(k.a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = k.b, relativeVelocity = vb - va });
            Engine.Send(k.b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = k.a, relativeVelocity = va - vb });
        }

        // World centre, and half size (box) or radius (circle, size.y < 0).
        static (Vector2 c, Vector2 size) Shape(Collider2D col)
        {
            Vector2 c = col.transform.TransformPoint(col.offset), s = col.transform.lossyScale;
            return col is BoxCollider2D b ? (c, new Vector2(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y)) / 2)
                : (c, new Vector2(((CircleCollider2D)col).radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), -1));
        }

        static bool Overlap((Vector2 c, Vector2 size) a, (Vector2 c, Vector2 size) b)
        {
            if (a.size.y < 0 && b.size.y >= 0) (a, b) = (b, a);
            Vector2 d = b.c - a.c;
            if (a.size.y >= 0)
            {
                if (b.size.y >= 0) return Math.Abs(d.x) <= a.size.x + b.size.x && Math.Abs(d.y) <= a.size.y + b.size.y;
                float dx = Math.Max(Math.Abs(d.x) - a.size.x, 0), dy = Math.Max(Math.Abs(d.y) - a.size.y, 0);
                return dx * dx + dy * dy <= b.size.x * b.size.x;
            }
            float r = a.size.x + b.size.x;
            return d.sqrMagnitude <= r * r;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        /// <summary>An impulse on a unit mass: changes the velocity at once. Ignored when kinematic.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { if (!isKinematic) velocity += force; }
        internal override void OnEngineDisable() => velocity = Vector2.zero;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; !(t is null); t = t.p) { var r = t.go.GetComponent<Rigidbody2D>(); if (!(r is null)) return r; } return null; }
        }
    }

    /// <summary>World box: centre TransformPoint(offset), size times lossyScale, rotation ignored.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>World circle: radius times the larger of lossyScale x and y.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>What a collision message gets: the other collider, its object and the relative velocity.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }
}
