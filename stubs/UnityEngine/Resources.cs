// Stand-in for the Unity engine: Resources.Load (text assets, views = prefab text files, null for a
// view that is not shipped, blank placeholders for art), TextAsset, and Instantiate's deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get { using (var r = new StreamReader(new MemoryStream(m_Bytes), System.Text.Encoding.UTF8, true)) return r.ReadToEnd(); }
        }
    }

    public static class Resources
    {
        /// <summary>Folder that Resources.Load reads from.</summary>
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            if (s_Loaded.TryGetValue(key, out var cached) && cached) return cached;
            Object result = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = s_TextExtensions.Select(e => FindFile(path + e)).FirstOrDefault(f => f != null);
                if (file != null) result = new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
            }
            if (result == null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                string view = FindFile(path + ".prefab");
                if (view != null)
                {
                    var root = Views.Build(LastPart(path), File.ReadAllLines(view));
                    result = typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) ?? (type.IsAbstract ? null : root.AddComponent(type)) : root;
                }
            }
            // A view the project does not ship loads nothing, as on a device; missing art stays a blank placeholder.
            if (result == null && type != typeof(TextAsset) && !IsView(path, type)) result = Placeholder(path, type);
            if (result != null) s_Loaded[key] = result;
            return result;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>A window or part of the UI folders (THSGUIEx/, CalraRio/), asked for as an object or one of its components.</summary>
        static bool IsView(string path, Type type)
        {
            bool ui = path != null && (path.StartsWith("THSGUIEx/", StringComparison.OrdinalIgnoreCase) || path.StartsWith("CalraRio/", StringComparison.OrdinalIgnoreCase));
            return ui && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type));
        }

        static string LastPart(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        // Unity's resource paths ignore case; the file system may not.
        static string FindFile(string relative)
        {
            string exact = Path.Combine(RootPath, relative);
            if (File.Exists(exact)) return exact;
            string dir = RootPath;
            var parts = relative.Split('/', '\\');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                var entries = last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                dir = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        /// <summary>A blank asset of the asked type: a template GameObject (carrying what GetComponent asks for), a component on one, or an empty asset.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            string name = LastPart(path ?? "");
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true) { m_AutoComponents = true };
                if (!typeof(Component).IsAssignableFrom(type)) return go;
                return type.IsAbstract ? null : go.AddComponent(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            o.name = name;
            return o;
        }
    }

    /// <summary>Views: prefab text files, and the blank objects that fill a component's unset serialized fields.</summary>
    internal static class Views
    {
        const int MaxDepth = 3;
        [ThreadStatic] static int s_Depth;
        [ThreadStatic] static Dictionary<string, string[]> s_View, s_All;
        [ThreadStatic] static GameObject s_Root;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>First line: component classes on the root; then "field count [Components...]" or "field Components..."
        /// ("field -": left as the script set it; a trailing "off": the object starts inactive), or "+Name Components... field=value"
        /// for a child that no field holds (a button wired in the editor; "target=.." points at the root); "field.inner ..." gives
        /// the row for a field of the object in that field; "inactive" among the components leaves that object inactive; a field
        /// of a part may be named "Class.field"; "field ^" points the field at the root (or its component);
        /// a list of callbacks takes "field Class.method..."; "disabled" switches off the field's script.</summary>
        internal static GameObject Build(string name, string[] lines)
        {
            var rows = lines.Select(l => { int h = l.IndexOf('#'); return (h < 0 ? l : l.Substring(0, h)).Trim(); })
                            .Where(l => l.Length > 0).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToList();
            var root = new GameObject(name, true);
            if (rows.Count == 0) return root;
            var prevView = s_View; var prevAll = s_All; var prevDepth = s_Depth; var prevRoot = s_Root;
            s_All = s_View = rows.Skip(1).ToDictionary(r => r[0], r => r.Skip(1).ToArray());
            s_Depth = 0; s_Root = root;
            try
            {
                foreach (var cn in rows[0])
                {
                    var t = ResolveType(cn);
                    if (t == null) Debug.LogWarning("View " + name + ": no component class " + cn);
                    else root.AddComponent(t);
                }
            }
            finally { s_View = prevView; s_All = prevAll; s_Depth = prevDepth; s_Root = prevRoot; }
            foreach (var r in rows.Skip(1).Where(r => r[0].StartsWith("+"))) AddPart(root, r);
            return root;
        }

        static void AddPart(GameObject root, string[] row)
        {
            var go = new GameObject(row[0].Substring(1));
            go.m_Transform.SetParent(root.transform, false);
            foreach (var cn in row.Skip(1).Where(x => !x.Contains('=')))
            {
                var t = ResolveType(cn);
                if (t != null) go.AddComponent(t);
            }
            foreach (var kv in row.Skip(1).Where(x => x.Contains('=')).Select(x => x.Split('=', 2)))
                foreach (var c in go.m_Components)
                {
                    var f = c.GetType().GetField(kv[0]);
                    if (f == null) continue;
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)(kv[1] == ".." ? root : null) : kv[1]);
                }
        }

        internal static Type ResolveType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                    if (t != null) break;
                }
                if (t != null) s_Types[name] = t;
                return t;
            }
        }

        static bool IsObjectRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }
        /// <summary>A script that keeps its one instance in a static field of its own type (g_Instance...):
        /// a field of that type points at the one instance, which its owner looks up; no blank copy is made.</summary>
        static bool IsSingleton(Type t)
        {
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);
        }

        /// <summary>A script that other scripts of its assembly derive from (a window or effect base): a field
        /// of that type points at whichever one runs, so it is left unset too.</summary>
        static bool IsBaseScript(Type t)
        {
            if (t.Assembly == typeof(Views).Assembly || !typeof(MonoBehaviour).IsAssignableFrom(t)) return false;
            lock (s_Types)
            {
                Type[] types;
                try { types = t.Assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                return types.Any(x => x.BaseType == t);
            }
        }
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static void FillFields(Component c)
        {
            if (c.m_FieldsFilled) return;
            c.m_FieldsFilled = true;
            if (s_Depth >= MaxDepth && s_View == null || c.GetType().Assembly == typeof(Views).Assembly) return;
            var view = s_View;
            foreach (var f in Serial.Fields(c.GetType(), false))
            {
                var ft = f.FieldType;
                string[] spec = null;
                view?.TryGetValue(f.Name, out spec);
                // "Class.field" in a view sets that field on a component of that class anywhere in the view.
                if (spec == null) s_All?.TryGetValue(c.GetType().Name + "." + f.Name, out spec);
                // A hidden field is still saved with the prefab: only a view that names it sets it.
                if (spec == null && f.IsDefined(typeof(HideInInspectorAttribute), true)) continue;
                if (spec != null && spec.Length == 1 && spec[0] == "-") continue;
                bool off = spec != null && spec.Length > 0 && spec[spec.Length - 1] == "off";
                if (off) spec = spec.Take(spec.Length - 1).ToArray();
                var cur = f.GetValue(c);
                if (IsObjectRef(ft))
                {
                    if (spec != null && spec.Length == 1 && spec[0] == "^" && s_Root != null)
                    {
                        f.SetValue(c, ft == typeof(GameObject) ? (object)s_Root : s_Root.GetComponent(ft));
                        continue;
                    }
                    if (spec == null && (IsSingleton(ft) || IsBaseScript(ft))) continue;
                    if (cur is Object o ? o : cur != null) continue;
                    var child = MakeChild(c, f.Name, ft, spec, Sub(view, f.Name));
                    if (child != null) f.SetValue(c, child);
                    if (off) Off(child);
                    continue;
                }
                var et = ElementType(ft);
                if (et != null && !IsObjectRef(et) && spec != null && cur is IList calls)
                {
                    // "field Class.method ...": the inspector's callbacks, each a script of this object or its parents and a method name.
                    var ctor = et.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
                    foreach (var s in spec)
                    {
                        int dot = s.LastIndexOf('.');
                        Component target = null;
                        for (var t = c.transform; dot > 0 && ctor != null && t != null && target == null; t = t.parent) target = t.gameObject.GetComponent(s.Substring(0, dot));
                        if (target is MonoBehaviour) calls.Add(ctor.Invoke(new object[] { target, s.Substring(dot + 1) }));
                    }
                    continue;
                }
                if (et == null || !IsObjectRef(et)) continue;
                int count = 0;
                if (spec != null && spec.Length > 0) int.TryParse(spec[0], out count);
                var comps = spec == null ? null : spec.Skip(1).ToArray();
                var list = cur as IList;
                if (list != null && list.Cast<object>().Any(x => x is Object o ? o : x != null)) continue;
                // An array the script sized itself (new UISprite[5]) keeps its length when no view gives one.
                if (count == 0 && list != null) count = list.Count;
                if (count == 0 && list == null) f.SetValue(c, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
                if (count == 0) continue;
                if (ft.IsArray) list = Array.CreateInstance(et, count);
                else { list = (IList)Activator.CreateInstance(ft); for (int i = 0; i < count; i++) list.Add(null); }
                for (int i = 0; i < count; i++)
                {
                    list[i] = MakeChild(c, f.Name + i, et, comps, Sub(view, f.Name));
                    if (off) Off(list[i]);
                }
                f.SetValue(c, list);
            }
        }

        static void Off(object o) { (o as GameObject ?? (o as Component)?.gameObject)?.SetActive(false); }

        /// <summary>A view's rows "field.inner count..." for the object of that field, as rows "inner count...".</summary>
        static Dictionary<string, string[]> Sub(Dictionary<string, string[]> view, string field)
        {
            if (view == null) return null;
            var sub = view.Where(kv => kv.Key.StartsWith(field + ".")).ToDictionary(kv => kv.Key.Substring(field.Length + 1), kv => kv.Value);
            return sub.Count > 0 ? sub : null;
        }

        static Object MakeChild(Component owner, string name, Type type, string[] components, Dictionary<string, string[]> view = null)
        {
            bool addType = type != typeof(GameObject) && type != typeof(Transform) && !type.IsAbstract;
            if (!addType && type != typeof(GameObject) && type != typeof(Transform) && (components == null || components.Length == 0)) return null;
            var go = new GameObject(name);
            go.m_Transform.SetParent(owner.transform, false);
            s_Depth++;
            var prevView = s_View;
            s_View = view;
            try
            {
                if (components != null)
                    foreach (var cn in components)
                    {
                        if (cn == "inactive") { go.SetActive(false); continue; }
                        var t = ResolveType(cn);
                        if (t != null) go.AddComponent(t);
                    }
                if (type == typeof(GameObject)) return go;
                var comp = go.GetComponent(type) ?? (addType ? go.AddComponent(type) : null);
                // "disabled": the field's script is switched off in the view (a tween that waits for its Play)
                if (comp is Behaviour bh && components != null && components.Contains("disabled")) bh.enabled = false;
                return comp;
            }
            finally { s_Depth--; s_View = prevView; }
        }
    }

    /// <summary>Which fields Unity would serialize, and Instantiate's copy of them.</summary>
    internal static class Serial
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();
        static readonly object Skip = new object();

        /// <summary>Public or [SerializeField] instance fields (and, for copies, auto-property backing fields) of script classes;
        /// for the engine's own components all their value fields.</summary>
        internal static FieldInfo[] Fields(Type type, bool forCopy)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue((type, forCopy), out var cached)) return cached;
                var list = new List<FieldInfo>();
                var engine = typeof(Serial).Assembly;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        bool backing = f.Name.EndsWith(">k__BackingField");
                        if (t.Assembly == engine ? forCopy : (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || (forCopy && backing)))
                            list.Add(f);
                    }
                var arr = list.ToArray();
                s_Fields[(type, forCopy)] = arr;
                return arr;
            }
        }

        internal static void Copy(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType(), true))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7) return Skip;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) { var e = CopyValue(item, map, depth + 1); nl.Add(e == Skip ? null : e); }
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
                Copy(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(srcGo, null, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is Behaviour sb) ((Behaviour)p.Value).m_Enabled = sb.m_Enabled;
                p.Value.m_FieldsFilled = p.Key.m_FieldsFilled;
                Serial.Copy(p.Key, p.Value, map, 0);
            }
            root.name = srcGo.name + "(Clone)";
            var st = srcGo.m_Transform; var rt = root.m_Transform;
            // A new root of the scene, where the original is in the world.
            root.m_IsAsset = false;
            PlayerLoop.AddRoot(root);
            rt.m_LocalPosition = st.position;
            rt.m_LocalRotation = st.rotation;
            foreach (var p in pairs) Views.FillFields(p.Value);
            if (root.activeInHierarchy) PlayerLoop.HierarchyActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, true)
            {
                m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, m_AutoComponents = src.m_AutoComponents
            };
            var t = go.m_Transform; var st = src.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[src] = go; map[st] = t;
            if (parent != null) { go.m_IsAsset = false; t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = PlayerLoop.CreateComponent(c.GetType(), go);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in st.m_Children.ToArray()) CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }
    }
}
