// Part of the engine stand-in's Instantiate (stands in for Unity's serialized copy): a new
// instance of each component, its serialized fields copied (public or [SerializeField], and every
// field of the engine's own types), lists, arrays and [Serializable] classes copied deeply, and
// references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        internal static GameObject CloneHierarchy(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.transform is RectTransform);
            go.tag = src.tag; go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            Transform t = go.transform;
            t.localPositionField = src.transform.localPositionField;
            t.localRotationField = src.transform.localRotationField;
            t.localScaleField = src.transform.localScaleField;
            if (src.transform is RectTransform sr)
            {
                var rt = (RectTransform)t;
                rt.anchorMin = sr.anchorMin; rt.anchorMax = sr.anchorMax; rt.pivot = sr.pivot; rt.sizeDelta = sr.sizeDelta;
            }
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            map[src] = go; map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (!(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object value;
                    if (TryCopy(f.GetValue(src), f.FieldType, map, out value)) f.SetValue(dst, value);
                }
            }
        }

        static bool TryCopy(object v, Type declared, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            // A null array, list or [Serializable] object stays null in the copy, whereas Unity's
            // serializer gives a serialized field of such a type an empty instance.
            if (v == null) return true;
            if (v is Object o) { Object mapped; if (map.TryGetValue(o, out mapped)) result = mapped; return true; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (t.IsValueType) return true;
            if (v is Delegate) return false;
            if (t.IsArray)
            {
                var src = (Array)v;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) { object e; if (TryCopy(src.GetValue(i), t.GetElementType(), map, out e)) arr.SetValue(e, i); }
                result = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { object e; TryCopy(item, t.GetGenericArguments()[0], map, out e); list.Add(e); }
                result = list;
                return true;
            }
            // The copy takes the value's runtime type; Unity serializes a plain field by its
            // declared type, so there a derived object held in a base-class field comes back as
            // the base class.
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
