using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// The program's log. Each line goes to the TraceListeners that callers add, when its level is
    /// within the level set (custom listeners also hear what the custom level lets through).
    /// </summary>
    public static class Log
    {
        private static readonly List<TraceListener> s_listeners = new List<TraceListener>();
        private static TraceLevel s_level = TraceLevel.Info;
        private static TraceLevel s_customLevel = TraceLevel.Info;

        static Log()
        {
            AssertOnError = true;
        }

        /// <summary>
        /// When true, every error also fails a debug assertion.
        /// </summary>
        public static bool AssertOnError { get; set; }

        /// <summary>
        /// A message meant for the user, with its title.
        /// </summary>
        public static event Action<string, string> UserMessageReceived;

        public static void AddListener(TraceListener listener)
        {
            lock (s_listeners)
            {
                s_listeners.Add(listener);
            }
        }

        public static void RemoveListener(TraceListener listener)
        {
            lock (s_listeners)
            {
                s_listeners.Remove(listener);
            }
        }

        public static void SetLevel(TraceLevel level)
        {
            s_level = level;
        }

        public static TraceLevel GetLevel()
        {
            return s_level;
        }

        /// <summary>
        /// Sets the level of the listeners that implement ICustomListener.
        /// </summary>
        public static void SetCustomLevel(TraceLevel level)
        {
            s_customLevel = level;
        }

        public static void Error(Exception exp)
        {
            Error(exp.ToString());
        }

        public static void Error(string message)
        {
            Write(TraceLevel.Error, message);
            if (AssertOnError)
            {
                Debug.Fail(message);
            }
        }

        public static void Info(string message)
        {
            Write(TraceLevel.Info, message);
        }

        public static void Verbose(string message)
        {
            Write(TraceLevel.Verbose, message);
        }

        public static void Flush()
        {
            lock (s_listeners)
            {
                foreach (TraceListener listener in s_listeners)
                {
                    listener.Flush();
                }
            }
        }

        /// <summary>
        /// Deletes the files of a log folder that were last written more than the given number of days ago.
        /// </summary>
        public static void RollLogFiles(string folder, int days)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            DateTime oldest = DateTime.Now.AddDays(-days);
            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    if (File.GetLastWriteTime(file) < oldest)
                    {
                        File.Delete(file);
                    }
                }
                catch (IOException exp)
                {
                    Error(exp);
                }
            }
        }

        private static void Write(TraceLevel level, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}: {2}", DateTime.Now, level, message);
            lock (s_listeners)
            {
                foreach (TraceListener listener in s_listeners)
                {
                    TraceLevel allowed = listener is ICustomListener && s_customLevel > s_level ? s_customLevel : s_level;
                    if (level <= allowed)
                    {
                        listener.WriteLine(line);
                        listener.Flush();
                    }
                }
            }
        }
    }
}
