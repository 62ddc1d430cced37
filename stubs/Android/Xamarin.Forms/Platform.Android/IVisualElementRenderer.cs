// Replacement for the Android host (no Android SDK here): Forms' Android platform's renderer interface.
namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        global::Android.Views.View View { get; }

        void SetElement(VisualElement element);
    }
}
