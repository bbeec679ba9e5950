// Stand-in for the Unity engine: coroutine yield instructions and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitStart;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction { }

    /// <summary>A download: a file path/URL (file://) is read, http(s) on this machine is fetched in the background.</summary>
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Requests give up after 15 seconds here; Unity's WWW has no timeout of its own.
        /// </summary>
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Task<byte[]> m_Task;

        public WWW(string url)
        {
            m_Task = Task.Run(async () =>
            {
                if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
                if (!url.StartsWith("http")) return File.ReadAllBytes(url);
                // Only this machine is reached: addresses written in the code are never called.
                if (!new Uri(url).IsLoopback) throw new HttpRequestException("Cannot connect to destination host (the stand-in reaches 127.0.0.1 only)");
                return await s_Http.GetByteArrayAsync(url);
            });
        }

        public override bool keepWaiting { get { return !m_Task.IsCompleted; } }
        public string error { get { return m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : null; } }
        public string text { get { return m_Task.Status == TaskStatus.RanToCompletion ? Encoding.UTF8.GetString(m_Task.Result) : ""; } }
    }
}
