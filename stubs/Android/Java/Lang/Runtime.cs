// Replacement for the Android host (no Android SDK here): java.lang.Runtime. The only program the phone runs for the app
// is logcat: "logcat ... -f FILE" writes the lines logged through android.util.Log to FILE; any
// other program fails as Java does when it is missing.
using System;
using System.IO;

namespace Java.Lang
{
    public class Runtime : Object
    {
        private static readonly Runtime s_runtime = new Runtime();

        private Runtime()
        {
        }

        public static Runtime GetRuntime()
        {
            return s_runtime;
        }

        public Process Exec(string[] cmdarray)
        {
            if (cmdarray[0] != "logcat")
            {
                throw new Java.IO.IOException($"Cannot run program \"{cmdarray[0]}\": error=2, No such file or directory");
            }
            int file = Array.IndexOf(cmdarray, "-f");
            if (file > 0 && file + 1 < cmdarray.Length)
            {
                File.WriteAllLines(cmdarray[file + 1], Android.Util.Log.Lines);
            }
            return new Process(0);
        }
    }
}
