// Replacement for the Android host (no Android SDK here): java.lang.Runtime; Exec starts a host program and fails as Java does when it is missing.
using System.ComponentModel;
using System.Diagnostics;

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
            var info = new ProcessStartInfo(cmdarray[0]) { UseShellExecute = false };
            for (int i = 1; i < cmdarray.Length; i++)
            {
                info.ArgumentList.Add(cmdarray[i]);
            }
            try
            {
                return new Process(System.Diagnostics.Process.Start(info));
            }
            catch (Win32Exception)
            {
                throw new Java.IO.IOException($"Cannot run program \"{cmdarray[0]}\": error=2, No such file or directory");
            }
        }
    }
}
