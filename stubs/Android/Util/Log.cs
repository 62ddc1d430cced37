// Replacement for the Android host (no Android SDK here): android.util.Log, written to standard error as logcat lines
// and kept in the log buffer that logcat reads.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    public static class Log
    {
        private static readonly List<string> s_buffer = new List<string>();

        // The lines logged since the process started.
        internal static string[] Lines
        {
            get
            {
                lock (s_buffer)
                {
                    return s_buffer.ToArray();
                }
            }
        }

        public static int Debug(string tag, string msg)
        {
            return Write('D', tag, msg);
        }

        public static int Debug(string tag, string format, params object[] args)
        {
            return Write('D', tag, string.Format(format, args));
        }

        public static int Info(string tag, string msg)
        {
            return Write('I', tag, msg);
        }

        public static int Warn(string tag, string msg)
        {
            return Write('W', tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write('E', tag, msg);
        }

        private static int Write(char priority, string tag, string msg)
        {
            string line = $"{DateTime.Now:MM-dd HH:mm:ss.fff} {priority}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            lock (s_buffer)
            {
                s_buffer.Add(line);
            }
            return line.Length;
        }
    }
}
