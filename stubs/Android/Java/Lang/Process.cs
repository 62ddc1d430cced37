// Replacement for the Android host (no Android SDK here): java.lang.Process over a host process.
using System.Threading.Tasks;

namespace Java.Lang
{
    public class Process : Object
    {
        private readonly System.Diagnostics.Process _process;

        internal Process(System.Diagnostics.Process process)
        {
            _process = process;
        }

        public async Task<int> WaitForAsync()
        {
            await _process.WaitForExitAsync();
            return _process.ExitCode;
        }
    }
}
