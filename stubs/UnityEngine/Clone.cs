// Stand-in for the Unity engine: Object.Instantiate. The GameObject tree is copied with its
// components; script fields are copied as Unity serializes them, engine components fully;
// references into the source tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new();

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Only GameObjects and components can be cloned here; any other Object, such as a
            // ScriptableObject or a Material, throws, whereas Unity clones those too.
            var src = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var root = Build(src, null, map);
            root.name = src.name + "(Clone)";
            // at the root, with the original's world position, rotation and scale
            var t = root.tr; t.lp = src.tr.position; t.lr = src.tr.rotation; t.ls = src.tr.lossyScale;
            object Map(object o) => o != null && map.TryGetValue(o, out var r) ? r : o;
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, Map, 0);
            if (src.act) root.SetActive(true);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { act = false, tag = src.tag, layer = src.layer };
            map[src] = g;
            if (src.tr is RectTransform) g.AddComponent<RectTransform>();
            g.tr.CopyLocal(src.tr);
            map[src.tr] = g.tr;
            if (!(parent is null)) { g.tr.p = parent; parent.kids.Add(g.tr); g.act = src.act; }
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var k = (Component)Activator.CreateInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)k).en = b.en;
                g.Attach(k);
                map[c] = k;
            }
            foreach (var kid in src.tr.kids) Build(kid.go, g.tr, map);
            return g;
        }

        // Fields copied: every field of engine types; for game types the ones Unity serializes
        // (public or [SerializeField], not static, readonly, [NonSerialized] or of a type it can't keep).
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))
                        l.Add(f);
            return fieldCache[type] = l;
        }

        static bool Kept(Type t) =>
            !typeof(Delegate).IsAssignableFrom(t) && (t.IsPrimitive || t.IsEnum || t == typeof(string)
            || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || (t.IsArray ? t.GetArrayRank() == 1 && Kept(t.GetElementType())
               : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Kept(t.GetGenericArguments()[0])
               : t.Assembly == engine && t.IsValueType || t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false)));

        static void CopyFields(object src, object dst, Func<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        static object Copy(object v, Func<object, object> map, int depth)
        {
            // A null field stays null here, but Unity cannot keep null in a plain [Serializable]
            // class field or in a serialized array or list, so its clone gets a new instance or an
            // empty collection.
            if (v == null || v is string || v is Delegate) return v;
            if (v is Object) return map(v);
            if (v is UnityEventBase e) return e.CloneRemapped(map);
            var t = v.GetType();
            // Structs are returned as they are, so Object references and lists inside a
            // [Serializable] struct are neither remapped nor copied, unlike Unity, which handles
            // them as it does the component's own fields.
            if (t.IsValueType) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(Copy(x, map, depth));
                return r;
            }
            // plain [Serializable] classes are copied field by field (as Unity keeps them: by value)
            if (depth < 10 && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object r = t.Assembly != engine && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }
    }
}
