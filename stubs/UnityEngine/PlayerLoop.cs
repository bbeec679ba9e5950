// Stand-in for the Unity engine: the player loop and the scene (root objects, script lifecycle
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, invokes, destroys).
// The host program calls PlayerLoop.Step() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static readonly HashSet<(GameObject, Type)> s_Adding = new HashSet<(GameObject, Type)>();

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

        /// <summary>Runs one frame: time, Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            Action[] queued;
            lock (s_NextFrame) { queued = s_NextFrame.ToArray(); s_NextFrame.Clear(); }
            foreach (var a in queued) Safe(a);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, and Time.deltaTime inside it is still
            // the frame's time. Unity runs it zero or more times per frame on a fixed timestep and
            // reports fixedDeltaTime inside it.
            CallAll("FixedUpdate");
            RunStarts();
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            if (Application.s_Quit) Environment.Exit(0);
        }

        public static IEnumerable<GameObject> GetRootGameObjects() { return s_Roots.Where(g => !g.m_Destroyed).ToArray(); }

        /// <summary>Runs an action at the start of the next frame, on the main thread (as Unity delivers UnitySendMessage).</summary>
        internal static void RunNextFrame(Action action) { lock (s_NextFrame) s_NextFrame.Add(action); }

        // ---- scene ----
        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static IEnumerable<GameObject> AllSceneObjects() { return s_Roots.ToArray().SelectMany(r => r.Subtree(true)); }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/');
                int slash = parts.IndexOf('/');
                string first = slash < 0 ? parts : parts.Substring(0, slash);
                foreach (var r in s_Roots.ToArray())
                {
                    if (r.m_Destroyed || r.name != first) continue;
                    var t = slash < 0 ? r.m_Transform : r.m_Transform.Find(parts.Substring(slash + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                if (name.StartsWith("/")) return null;
                foreach (var g in AllSceneObjects())
                {
                    if (!g.activeInHierarchy) continue;
                    var t = g.m_Transform.Find(name);
                    if (t != null && t != g.m_Transform && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            return AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        // ---- components and lifecycle ----
        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            // attached after its construction: a component made with new (also in a field initializer) has no game object
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed || type == null || type.IsAbstract) { Debug.LogError("AddComponent: cannot add " + type); return null; }
            if (type == typeof(Transform)) return go.m_Transform;
            if (!s_Adding.Add((go, type))) return null;   // components that require each other
            Component c;
            try
            {
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                        if (req.m_Type != null && go.GetComponent(req.m_Type) == null && !req.m_Type.IsAbstract) AddComponent(go, req.m_Type);
                c = CreateComponent(type, go);
            }
            finally { s_Adding.Remove((go, type)); }
            Views.FillFields(c);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Activate(mb);
            return c;
        }

        static void Activate(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnabled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (b.m_OnEnabled)
            {
                b.m_OnEnabled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var g in go.Subtree(true).ToList())
            {
                if (g.activeInHierarchy != nowActive) continue;
                foreach (var c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
                    if (nowActive) { if (g.activeInHierarchy) Activate(b); }
                    else { Deactivate(b); StopCoroutines(b, x => true); }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Activate(b); else Deactivate(b);
        }

        static void RunStarts()
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_Awoken || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (Messages.Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, "Start");
            }
        }

        static void CallAll(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled && Messages.Has(b.GetType(), message))
                    Messages.Call(b, message);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            var due = s_PendingDestroys.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            // Destroying a Transform destroys its whole game object here. Unity refuses this and
            // logs an error that says to destroy the game object instead.
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) DestroyGameObject(t.m_GameObject);
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var tree = go.Subtree(true).ToList();
            if (go.activeInHierarchy)
                foreach (var g in tree) foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour b) Deactivate(b);
            foreach (var g in tree)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Messages.Call(b, "OnDestroy");
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            RemoveRoot(go);
            foreach (var g in tree)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) Forget(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Deactivate(b);
                if (b.m_Awoken) Messages.Call(b, "OnDestroy");
            }
            c.m_GameObject?.m_Components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour b)
            {
                s_Behaviours.Remove(b);
                StopCoroutines(b, x => true);
                CancelInvokes(b, null);
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = b, Method = method, Time = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour b, string method) { s_Invokes.RemoveAll(i => i.Owner == (object)b && (method == null || i.Method == method)); }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.Time > Time.time || !s_Invokes.Contains(i)) continue;
                if (i.Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (!i.Owner.m_GameObject.activeInHierarchy) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat; else s_Invokes.Remove(i);
                Messages.Call(i.Owner, i.Method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && which(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                c.m_WaitStart = Time.time;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount <= c.m_WaitFrame) return false;
            switch (w)
            {
                case WaitForSeconds s: return Time.time >= c.m_WaitStart + s.m_Seconds;
                case Coroutine other: return other.m_Done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { Finish(c); continue; }
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (Exception e) { Debug.LogException(e); Finish(c); continue; }
                if (ready) Advance(c);
            }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
