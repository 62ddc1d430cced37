// Replacement for the Android host (no Android SDK here): java.lang.Process of a program that has run to its end.
using System.Threading.Tasks;

namespace Java.Lang
{
    public class Process : Object
    {
        private readonly int _exitCode;

        internal Process(int exitCode)
        {
            _exitCode = exitCode;
        }

        public Task<int> WaitForAsync()
        {
            return Task.FromResult(_exitCode);
        }
    }
}
