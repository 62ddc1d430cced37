/*
 * Switches the application's merged resource dictionary to match a theme, always on the main
 * thread.
 */
using Xamarin.Forms;

namespace RenteRo
{
    public static class Settings
    {
        public static void SetTheme(Theme theme)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Only the light theme is handled; any other value leaves the resources as they
                // are.
                if(theme == Theme.Light)
                {
                    Application.Current.Resources.MergedWith = typeof(SellarenTheme);
                }
                
            });
            
        }
    }
}
