using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Reads application resources (the theme included) without throwing, for code that runs
    /// before the theme is merged or with keys a theme may lack.
    /// </summary>
    public static class ResourceHelper
    {
        public static Color getNamedColorResource(string name, Color defaultValue)
        {
            return getNamedResource(name, defaultValue);
        }

        /// <summary>
        /// The resource under name, searched in the application's dictionary and its merged
        /// dictionaries; defaultValue when there is no application, no such key or a value of
        /// another type.
        /// </summary>
        public static T getNamedResource<T>(string name, T defaultValue)
        {
            var resources = Application.Current?.Resources;
            if (name != null && resources != null && resources.TryGetValue(name, out var value) && value is T typed)
                return typed;

            return defaultValue;
        }
    }
}
