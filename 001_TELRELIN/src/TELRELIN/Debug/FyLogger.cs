/*
 * Keeps one shared logger that forwards each message to every ILogTarget added through
 * AttachTarget. Targets are called in the order they were attached, and only Notice and Error are
 * passed on.
 */
using System.Collections.Generic;

namespace TELRELIN.Debug
{
    public enum Priority
    {
        Notice,
        Warning,
        Error,
    }

    /// <summary>Where FyLogger writes: LogTargetUnityClient is one.</summary>
    public interface ILogTarget
    {
        void Log(Priority priority, string msg);
        void Notice(string message);
        void Warning(string message);
        void Error(string message);
    }

    /// <summary>The game's logger: each message goes to every attached target.</summary>
    public class FyLogger
    {
        public static readonly FyLogger Instance = new FyLogger();

        private readonly List<ILogTarget> targets = new List<ILogTarget>();

        public void AttachTarget(ILogTarget target)
        {
            targets.Add(target);
        }

        public void Notice(object message)
        {
            // ToString runs once for each target, so a null message throws only when at least one
            // target is attached.
            foreach (ILogTarget target in targets) target.Notice(message.ToString());
        }

        public void Error(string format, params object[] args)
        {
            // The text is formatted again for each target; with no targets, the format string is
            // never checked.
            foreach (ILogTarget target in targets) target.Error(string.Format(format, args));
        }
    }
}
