/*
 * Connects the shared FyLogger to Unity. The target attached on UnityLogger's first use sends
 * plain logs to the Unity console. Warnings and errors go to both the console and a daily file
 * under the persistent data path, and notices go only to the file.
 */
using System;
using System.IO;
using TELRELIN.Debug;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

using UnityEngine;

namespace TELRELIN.Debug.Loggers
{
    public class LogTargetUnityClient : ILogTarget
    {
        /// <summary>
        /// AltDirectorySeparatorChar is '/', so the path ends in "/logs/" under
        /// Application.persistentDataPath.
        /// </summary>
        private readonly string LogsDirectoryPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "logs" + Path.AltDirectorySeparatorChar;

        public LogTargetUnityClient()
        {
        }

        public void Log(Priority priority, string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Notice(string message)
        {
            AddToConsole(message, "Notice");
            Write(message, "Notice");
        }

        public void Warning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
            AddToConsole(message, "Warning");
            Write(message, "Warning");
        }

        public void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
            AddToConsole(message, "Error");
            Write(message, "Error");
        }

        private void AddToConsole(string message, string type)
        {
        }

        /// <summary>
        /// Creates the folder when it is missing, then appends one line per call to a file named by
        /// the current local date in yyyyMMdd form; the file is opened and closed on every call.
        /// </summary>
        private void Write(string message, string type)
        {
            if (Directory.Exists(LogsDirectoryPath) == false)
            {
                Directory.CreateDirectory(LogsDirectoryPath);
            }
            using (StreamWriter sw = new StreamWriter(LogsDirectoryPath + DateTime.Now.ToString("yyyyMMdd") + ".log", true))
            {
                sw.WriteLine("[" + type + "] " + message);
            }
        }
    }

    public class UnityLogger
    {
        /// <summary>
        /// The static initializer attaches the Unity target once, on the first use of UnityLogger,
        /// so Instance always returns a logger with that target attached.
        /// </summary>
        private static readonly FyLogger logger = InitializeLogger();

        static FyLogger InitializeLogger()
        {
            FyLogger.Instance.AttachTarget(new LogTargetUnityClient());

            return FyLogger.Instance;
        }

        public static FyLogger Instance
        {
            get { return logger; }
        }

    }
}
