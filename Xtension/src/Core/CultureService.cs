using System;
using System.Globalization;
using System.Resources;

namespace Xtension.Core
{
    /// <summary>
    /// Holds the culture the interface shows and the strings registered for it.
    /// </summary>
    public class CultureService
    {
        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// The application's strings; the platform's Init registers them.
        /// </summary>
        public ResourceManager ResourceManager { get; set; }

        public event EventHandler<CultureChangeEventArgs> CurrentCultureChanged;

        /// <summary>
        /// The string for the key in the current culture, or null when none is registered.
        /// </summary>
        public string GetString(string key)
        {
            return ResourceManager?.GetString(key, CurrentCulture);
        }

        /// <summary>
        /// Makes the culture current and tells the listeners, only when it differs.
        /// </summary>
        public void SetCulture(CultureInfo culture)
        {
            if (culture.Equals(CurrentCulture))
            {
                return;
            }

            CurrentCulture = culture;
            CurrentCultureChanged?.Invoke(this, new CultureChangeEventArgs(culture));
        }
    }
}
