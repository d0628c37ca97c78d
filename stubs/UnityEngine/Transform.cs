// Stand-in for the Unity engine: Transform and RectTransform (position, rotation and scale composed
// through the parents).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal readonly List<Transform> kids = new();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
        /// <summary>The scales of the chain multiplied (rotations ignored).</summary>
        public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 v)
        {
            var r = lp + lr * Vector3.Scale(ls, v);
            return p is null ? r : p.TransformPoint(r);
        }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            var q = Quaternion.Inverse(lr) * ((p is null ? v : p.InverseTransformPoint(v)) - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent => p;
        public void SetParent(Transform parent) => SetParent(parent, true);
        /// <summary>worldPositionStays keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, p)) return;
            for (var a = parent; !(a is null); a = a.p)
                if (ReferenceEquals(a, this)) { Debug.LogError("SetParent: a transform can't be its own ancestor"); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            p?.kids.Remove(this);
            p = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = parent is null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            if (was != go.activeInHierarchy) { if (was) Engine.Deactivate(go); else Engine.Activate(go); }
        }

        public int childCount => kids.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, not Unity's
        /// "Transform child out of bounds" UnityException.
        /// </summary>
        public Transform GetChild(int index) => kids[index];
        /// <summary>A child by name or path ("a/b"), inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform f = null;
                foreach (var k in t.kids) if (k.go.name == part) { f = k; break; }
                if ((t = f) is null) return null;
            }
            return t;
        }

        internal virtual void CopyLocal(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }
        /// <summary>A RectTransform replacing the Transform takes its place in the hierarchy.</summary>
        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            p = old.p;
            if (!(p is null)) p.kids[p.kids.IndexOf(old)] = this;
            kids.AddRange(old.kids);
            foreach (var k in kids) k.p = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(.5f, .5f), anchorMax = new Vector2(.5f, .5f), pivot = new Vector2(.5f, .5f);
        /// <summary>The pivot's local x, y from the anchor point (between anchorMin and anchorMax, by the
        /// pivot) in the parent's rect; with the default centred anchors, the local x, y.</summary>
        public Vector2 anchoredPosition
        {
            get { var a = AnchorPoint(); return new Vector2(lp.x - a.x, lp.y - a.y); }
            set { var a = AnchorPoint(); lp = new Vector3(a.x + value.x, a.y + value.y, lp.z); }
        }
        /// <summary>
        /// The parent's rect here is only its sizeDelta around its pivot, so stretched anchors on
        /// the parent add none of the grandparent's span, unlike Unity, where a stretched rect
        /// grows with its anchors.
        /// </summary>
        Vector2 AnchorPoint()
        {
            if (!(p is RectTransform pr)) return Vector2.zero;
            Rect r = pr.rect;
            return new Vector2(r.x + Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x) * r.width,
                r.y + Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y) * r.height);
        }
        /// <summary>sizeDelta wide and high, placed around the pivot.</summary>
        public Rect rect => new Rect(0f - pivot.x * sizeDelta.x, 0f - pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyLocal(Transform s)
        {
            base.CopyLocal(s);
            if (s is RectTransform r) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}
