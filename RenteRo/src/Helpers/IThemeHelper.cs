using Xamarin.Forms;

namespace RenteRo.Helpers
{
    /// <summary>
    /// Window settings that only the platform can change.
    /// </summary>
    public interface IThemeHelper
    {
        bool KeepScreenOn { get; set; }

        void MakeFullScreen();

        void RestoreFromFullScreen();

        void SetStatusBarColor(Color color);
    }
}
