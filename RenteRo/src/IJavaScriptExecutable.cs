using System.Threading.Tasks;

namespace RenteRo
{
    /// <summary>
    /// Runs script in the page that a platform's web view shows.
    /// </summary>
    public interface IJavaScriptExecutable
    {
        void ExecuteJScript(string script);

        /// <summary>
        /// The script's result as JSON text.
        /// </summary>
        Task<string> EvaluateJScript(string script);

        /// <summary>
        /// The page reported an error: a pending evaluation ends.
        /// </summary>
        void InvokeOnErrorAction(string data);
    }
}
