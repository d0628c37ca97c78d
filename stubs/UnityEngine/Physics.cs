// Stand-in for the Unity engine: plain 2D physics. Bodies move by velocity and gravity; colliders
// are axis-aligned boxes and circles; overlaps send the collision and trigger messages. A contact
// of non-trigger colliders also responds as Unity's default material (no bounce, mass 1): the dynamic
// body moves out along the normal and loses the closing part of the relative velocity; two dynamic
// bodies share both. Colliders on a pair of layers set to ignore each other never meet.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse = 1 }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new(); // value: trigger
        static readonly HashSet<(int, int)> ignored = new();
        internal static void Reset() { contacts.Clear(); ignored.Clear(); }

        /// <summary>Colliders on these two layers have no contact at all (no response, no messages).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var k = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(k); else ignored.Remove(k);
        }

        /// <summary>One physics step: integrate, respond to contacts, then Enter / Stay / Exit messages for the
        /// overlapping pairs (relativeVelocity as before the response).</summary>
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
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (ignored.Contains((Math.Min(la, lb), Math.Max(la, lb)))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // contacts need a dynamic body; triggers need any body
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb) || Contact(shapes[i], shapes[j]).depth < 0) continue;
                    now[a.id < b.id ? (a, b) : (b, a)] = trigger;
                }
            var rel = new Dictionary<(Collider2D, Collider2D), Vector2>();
            foreach (var k in now.Keys) rel[k] = Rel(k);
            foreach (var kv in now) if (!kv.Value) Respond(kv.Key.Item1, kv.Key.Item2);
            var old = contacts;
            contacts = now;
            foreach (var kv in old)
                if (!now.TryGetValue(kv.Key, out var t) || t != kv.Value) Send(kv.Key, kv.Value, "Exit", Rel(kv.Key));
            foreach (var kv in now)
                Send(kv.Key, kv.Value, !old.TryGetValue(kv.Key, out var t) || t != kv.Value ? "Enter" : "Stay", rel[kv.Key]);
        }

        static bool Dynamic(Rigidbody2D r) => !(r is null) && !r.isKinematic;
        static Vector2 V(Collider2D c) => c.attachedRigidbody is Rigidbody2D r ? r.velocity : Vector2.zero;
        static Vector2 Rel((Collider2D a, Collider2D b) k) => V(k.b) - V(k.a); // b's velocity seen from a

        // Unity's default material: the dynamic side (half each if both) moves out of the overlap along
        // the normal and takes the closing part of the relative velocity, none of the bounce.
        static void Respond(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            var (n, depth) = Contact(Shape(a), Shape(b)); // n from a to b
            if (depth < 0) return; // already moved apart by an earlier contact
            float wa = Dynamic(ra) ? Dynamic(rb) ? 0.5f : 1 : 0, wb = Dynamic(rb) ? 1 - wa : 0;
            Vector2 r = Rel((a, b));
            float closing = Math.Min(r.x * n.x + r.y * n.y, 0);
            foreach (var (body, w) in new[] { (ra, -wa), (rb, wb) })
            {
                if (w == 0) continue;
                body.transform.position += (Vector3)(n * (depth * w));
                body.velocity -= n * (closing * w);
            }
        }

        static void Send((Collider2D a, Collider2D b) k, bool trigger, string phase, Vector2 rel)
        {
            if (trigger)
            {
                if (phase == "Stay") return;
                Engine.Send(k.a.gameObject, "OnTrigger" + phase + "2D", k.b);
                Engine.Send(k.b.gameObject, "OnTrigger" + phase + "2D", k.a);
                return;
            }
            Engine.Send(k.a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = k.b, relativeVelocity = rel });
            Engine.Send(k.b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = k.a, relativeVelocity = -rel });
        }

        // World centre, and half size (box) or radius (circle, size.y < 0).
        static (Vector2 c, Vector2 size) Shape(Collider2D col)
        {
            Vector2 c = col.transform.TransformPoint(col.offset), s = col.transform.lossyScale;
            return col is BoxCollider2D b ? (c, new Vector2(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y)) / 2)
                : (c, new Vector2(((CircleCollider2D)col).radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), -1));
        }

        // Where two shapes meet: the normal from a to b and the depth of the overlap (< 0: apart). A box
        // against a box is its centre against the summed box; a circle against a box is its centre
        // against the nearest point of the box, or out through the nearer side when inside.
        static (Vector2 n, float depth) Contact((Vector2 c, Vector2 size) a, (Vector2 c, Vector2 size) b)
        {
            if (a.size.y < 0 && b.size.y >= 0) { var (m, dep) = Contact(b, a); return (-m, dep); }
            Vector2 d = b.c - a.c;
            if (a.size.y < 0) { float l = d.magnitude; return (l > 0 ? d / l : new Vector2(0, 1), a.size.x + b.size.x - l); }
            float r = b.size.y < 0 ? b.size.x : 0; // a circle b: its radius, else b's half size joins a's
            Vector2 h = b.size.y < 0 ? a.size : a.size + b.size;
            Vector2 o = d - new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y)); // from the box
            float ol = o.magnitude, px = h.x - Math.Abs(d.x), py = h.y - Math.Abs(d.y);
            if (ol > 0) return (o / ol, r - ol);
            return px < py ? (new Vector2(d.x < 0 ? -1 : 1, 0), px + r) : (new Vector2(0, d.y < 0 ? -1 : 1), py + r);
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
