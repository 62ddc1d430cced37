// Replacement for the Android host (no Android SDK here): Forms' Android platform's PageRenderer: a page appears when its
// renderer is attached to the window and disappears when it is detached.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context)
        {
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            Element?.SendAppearing();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            Element?.SendDisappearing();
        }
    }
}
