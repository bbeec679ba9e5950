// Stand-in for the Unity engine: script messages found by reflection on the script's own
// (also private, also inherited) methods, as Unity calls Awake/Update/SendMessage receivers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> s_Cache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            return s_Cache.GetOrAdd((type, name), key =>
            {
                var list = new System.Collections.Generic.List<MethodInfo>();
                for (var t = key.Item1; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
                    list.AddRange(t.GetMethods(Flags).Where(m => m.Name == key.Item2 && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                return list.ToArray();
            });
        }

        internal static bool Has(Type type, string name) { return Find(type, name).Length > 0; }

        /// <summary>Calls the receiver's method; with a value, a one-parameter overload that takes it is preferred.</summary>
        internal static object Call(Component target, string name, object value = null, bool hasValue = false)
        {
            var methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo pick = null;
            if (value != null || hasValue)
                pick = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            pick = pick ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                        ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType);
            if (pick == null) return null;
            try { return pick.Invoke(target, pick.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        /// <summary>SendMessage: every script on the object that has the method; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool got = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.m_Destroyed || !Has(b.GetType(), name)) continue;
                got = true;
                if (Call(b, name, value, value != null) is IEnumerator e) PlayerLoop.StartCoroutine(b, e, name);
            }
            return got;
        }
    }
}
