// Replacement for the Android host (no Android SDK here): Forms' Android platform's ScrollView renderer: a requested scroll
// moves to the position (kept within the content), raises Scrolled there and completes.
using System;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class ScrollViewRenderer : VisualElementRenderer<ScrollView>
    {
        public ScrollViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ScrollView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                e.OldElement.ScrollToRequested -= OnScrollToRequested;
            }
            if (e.NewElement != null)
            {
                e.NewElement.ScrollToRequested += OnScrollToRequested;
            }
        }

        private void OnScrollToRequested(object sender, ScrollToRequestedEventArgs e)
        {
            var scrollView = Element;
            var target = e.Mode == ScrollToMode.Element
                ? scrollView.GetScrollPositionForElement((VisualElement)e.Element, e.Position)
                : new Point(e.ScrollX, e.ScrollY);
            double x = Math.Max(0, Math.Min(target.X, scrollView.ContentSize.Width - scrollView.Width));
            double y = Math.Max(0, Math.Min(target.Y, scrollView.ContentSize.Height - scrollView.Height));
            scrollView.SetScrolledPosition(x, y);
            scrollView.SendScrollFinished();
        }
    }
}
