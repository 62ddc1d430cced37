using System.Collections.Generic;

namespace RenteRo.Views
{
    /// <summary>
    /// Opens a page of this app by its class name in a full-screen activity of its own.
    /// </summary>
    public interface ILaunchActivity
    {
        void LaunchActivity(string formName, IDictionary<string, string> namedParameters);

        /// <summary>
        /// The current activity gets the page's result.
        /// </summary>
        void LaunchActivity(string formName, IEnumerable<string> parameters);
    }
}
