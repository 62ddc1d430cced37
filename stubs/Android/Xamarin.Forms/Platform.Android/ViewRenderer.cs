// Replacement for the Android host (no Android SDK here): Forms' Android platform's ViewRenderer, which hosts a native view.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }
}
