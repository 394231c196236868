// Part of the engine stand-in (stands in for Unity's prefab assets and the inspector's values):
// builds a GameObject hierarchy from a plain-text view, one line per object
//   Root/child/path: ComponentType, ComponentType
// and, where a value is needed that the editor would have set, one line per value
//   Root/child/path.ComponentType.field = value
// (numbers, text, true/false, enum names, (x, y, z) vectors and colours, a path in the same file
// for a reference (a GameObject's path not in the file names the prefab Resources/<path>.prefab), [a, b] for a list, path.Component.Method for a UnityEvent's persistent call (path.Component.Method(1), ("text") or (true) with one argument),
// (field: value, field: value) for an object of a [Serializable] class).
// `path.GameObject.active = false` hides an object; `path.Type[1].field` sets the second of two
// components of one type; `path.Type.field = null` leaves a reference empty. Unset
// public or [SerializeField] references to engine objects are then filled with blank
// placeholders; serialized lists, arrays and strings are empty rather than null, as Unity has them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            if (t == null) throw new InvalidOperationException("prefab: no component type " + name);
            types[name] = t;
            return t;
        }

        internal static GameObject Build(string[] lines, string assetName)
        {
            var objects = new Dictionary<string, GameObject>();
            GameObject root = null;
            var values = new List<string>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.Contains(" = ")) { values.Add(line); continue; }
                int colon = line.IndexOf(':');
                string path = colon < 0 ? line : line.Substring(0, colon).Trim();
                string[] comps = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                GameObject go = GetOrCreate(objects, path, ref root);
                foreach (string c in comps) go.AddComponent(FindType(c));
            }
            if (root == null) root = new GameObject(assetName, false);
            root.isAsset = true;
            foreach (string line in values) SetValue(objects, line);
            FillUnset(root);
            keptNull.Clear();
            // a machine the view declares belongs to the view's own FSM, so each copy's actions
            // point into the copy (AttackLogic's claw position on the copy's model)
            foreach (GameObject go in root.AllDescendants().ToList())
                foreach (PlayMakerFSM fsm in go.components.OfType<PlayMakerFSM>().ToList()) fsm.Own();
            return root;
        }

        static GameObject GetOrCreate(Dictionary<string, GameObject> objects, string path, ref GameObject root)
        {
            GameObject go;
            if (objects.TryGetValue(path, out go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(slash < 0 ? path : path.Substring(slash + 1), false);
            if (slash < 0) { if (root == null) root = go; }
            else
            {
                GameObject parent = GetOrCreate(objects, path.Substring(0, slash), ref root);
                go.transform.parentField = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            objects[path] = go;
            return go;
        }

        static void SetValue(Dictionary<string, GameObject> objects, string line)
        {
            int eq = line.IndexOf(" = ");
            string left = line.Substring(0, eq).Trim(), value = line.Substring(eq + 3).Trim();
            int dot2 = left.LastIndexOf('.'), dot1 = left.LastIndexOf('.', dot2 - 1);
            string path = left.Substring(0, dot1), typeName = left.Substring(dot1 + 1, dot2 - dot1 - 1), member = left.Substring(dot2 + 1);
            GameObject go = objects[path];
            if (typeName == "GameObject")
            {
                if (member == "active") go.SetActive(bool.Parse(value));
                else if (member == "tag") go.tag = value;
                else if (member == "layer") go.layer = int.Parse(value);
                return;
            }
            // Type[n]: the n-th (from 0) of several components of one type on the object
            int nth = 0, bracket = typeName.IndexOf('[');
            if (bracket > 0) { nth = int.Parse(typeName.Substring(bracket + 1).TrimEnd(']')); typeName = typeName.Substring(0, bracket); }
            Component[] all = go.GetComponents(FindType(typeName));
            Component comp = nth < all.Length ? all[nth] : null;
            if (comp == null) throw new InvalidOperationException("prefab: " + path + " has no " + typeName);
            for (Type t = comp.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(comp, Parse(value, f.FieldType, objects)); if (value == "null") keptNull.Add(Tuple.Create(comp, f)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(comp, Parse(value, p.PropertyType, objects)); return; }
            }
            throw new InvalidOperationException("prefab: " + typeName + " has no field " + member);
        }

        static object Parse(string value, Type type, Dictionary<string, GameObject> objects)
        {
            if (value == "null") return null;
            if (type == typeof(string)) return value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2).Replace("\\n", "\n") : value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color))
            {
                float[] n = value.Trim('(', ')').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                float Get(int i) { return i < n.Length ? n[i] : (type == typeof(Color) ? 1f : 0f); }
                if (type == typeof(Vector2)) return new Vector2(Get(0), Get(1));
                if (type == typeof(Vector3)) return new Vector3(Get(0), Get(1), Get(2));
                if (type == typeof(Vector4)) return new Vector4(Get(0), Get(1), Get(2), Get(3));
                return new Color(Get(0), Get(1), Get(2), Get(3));
            }
            // a path not in this file names another prefab asset, Resources/<path>.prefab
            if (type == typeof(GameObject)) return objects.ContainsKey(value) ? objects[value] : Resources.Load<GameObject>(value);
            if (typeof(Component).IsAssignableFrom(type)) return objects[value].GetComponent(type);
            Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
            if (element != null)
            {
                List<object> items = SplitList(value).Select(s => Parse(s, element, objects)).ToList();
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (Events.UnityEventBase)Activator.CreateInstance(type);
                foreach (string item in SplitList(value))
                {
                    // Method(argument): the one int, float, string or bool the inspector gives it
                    int a = item.EndsWith(")") ? item.IndexOf('(') : -1;
                    string call = a < 0 ? item : item.Substring(0, a);
                    int m = call.LastIndexOf('.'), c = call.LastIndexOf('.', m - 1);
                    ev.persistent.Add(new Events.PersistentCall { target = objects[call.Substring(0, c)].GetComponent(FindType(call.Substring(c + 1, m - c - 1))), method = call.Substring(m + 1), argument = a < 0 ? null : item.Substring(a + 1, item.Length - a - 2).Trim() });
                }
                return ev;
            }
            // PlayMaker's FSM data (HutongGames.PlayMaker): an item of an abstract type names its
            // type, Type(field: value, ...); a named variable is given by its name, a plain
            // number or a "quoted" value, an event by its name
            int open = value.IndexOf('(');
            if (type.IsAbstract && open > 0 && !typeof(Object).IsAssignableFrom(type)) { type = FindDataType(value.Substring(0, open).Trim(), type); value = value.Substring(open); }
            if (typeof(HutongGames.PlayMaker.NamedVariable).IsAssignableFrom(type) && !value.StartsWith("("))
            {
                var v = (HutongGames.PlayMaker.NamedVariable)Activator.CreateInstance(type);
                PropertyInfo plain = type.GetProperty("Value");
                // a "quoted" value is the variable's own value (text, or an object's path)
                if (char.IsDigit(value[0]) || value[0] == '-') plain.SetValue(v, Parse(value, plain.PropertyType, objects));
                else if (value[0] == '"') plain.SetValue(v, Parse(plain.PropertyType == typeof(string) ? value : value.Trim('"'), plain.PropertyType, objects));
                else v.Name = value;
                return v;
            }
            if (type == typeof(HutongGames.PlayMaker.FsmEvent)) return new HutongGames.PlayMaker.FsmEvent(value);
            if (type.IsClass && (type.IsDefined(typeof(SerializableAttribute), false) || typeof(HutongGames.PlayMaker.FsmStateAction).IsAssignableFrom(type)) && value.StartsWith("("))
            {
                object o = Activator.CreateInstance(type);
                foreach (string pair in SplitList(value.Substring(1, value.Length - 2)))
                {
                    int colon = pair.IndexOf(':');
                    FieldInfo f = type.GetField(pair.Substring(0, colon).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    // (an engine object's name is a property)
                    if (f == null) { PropertyInfo p = type.GetProperty(pair.Substring(0, colon).Trim()); p.SetValue(o, Parse(pair.Substring(colon + 1).Trim(), p.PropertyType, objects)); continue; }
                    f.SetValue(o, Parse(pair.Substring(colon + 1).Trim(), f.FieldType, objects));
                }
                return o;
            }
            // an object reference of any kind (PlayMaker's FsmObject) may name a component, path.Component
            int dot = value.LastIndexOf('.');
            if (type == typeof(Object) && dot > 0 && objects.ContainsKey(value.Substring(0, dot))) return objects[value.Substring(0, dot)].GetComponent(FindType(value.Substring(dot + 1)));
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Placeholder(value, type);
            throw new InvalidOperationException("prefab: can't read a " + type.Name + " from " + value);
        }

        static Type FindDataType(string name, Type baseType)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                Type t = all.FirstOrDefault(x => x.Name == name && baseType.IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new InvalidOperationException("prefab: no " + baseType.Name + " type " + name);
        }

        static IEnumerable<string> SplitList(string value)
        {
            // one pair of brackets is the list's own; lists and objects nested in an item, and
            // commas inside "text", stay in that item
            string inner = value.Trim();
            if (inner.StartsWith("[") && inner.EndsWith("]")) inner = inner.Substring(1, inner.Length - 2);
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i <= inner.Length; i++)
            {
                if (i == inner.Length || (inner[i] == ',' && depth == 0 && !quoted))
                {
                    string item = inner.Substring(start, i - start).Trim();
                    if (item.Length > 0) yield return item;
                    start = i + 1;
                }
                else if (inner[i] == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (inner[i] == '(' || inner[i] == '[') depth++;
                else if (inner[i] == ')' || inner[i] == ']') depth--;
            }
        }

        // references the view sets to null, as the editor leaves a reference empty: not filled
        static readonly HashSet<Tuple<Component, FieldInfo>> keptNull = new HashSet<Tuple<Component, FieldInfo>>();

        // Unity's serialized defaults for what a view leaves unset
        internal static void FillUnset(GameObject root)
        {
            foreach (GameObject go in root.AllDescendants().ToList())
                foreach (Component c in go.components.ToList())
                {
                    if (c is Transform) continue;
                    for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                            if (f.GetValue(c) != null || keptNull.Contains(Tuple.Create(c, f))) continue;
                            object v = Default(f, go);
                            if (v != null) f.SetValue(c, v);
                        }
                }
        }

        static object Default(FieldInfo f, GameObject owner)
        {
            Type type = f.FieldType;
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Object).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            if (type.Assembly != typeof(Object).Assembly || type.IsAbstract) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(f.Name, false);
                go.transform.parentField = owner.transform;
                owner.transform.children.Add(go.transform);
                if (type == typeof(GameObject)) return go;
                return go.AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Placeholder(f.Name, type);
            return null;
        }
    }
}
