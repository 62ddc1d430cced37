// Replacement for the Android host (no Android SDK here): android.view.View. Nothing is drawn; a view only knows its context
// and whether it is attached to a window.
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsAttachedToWindow { get; private set; }

        public virtual void OnStartTemporaryDetach()
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal void DispatchAttachedToWindow()
        {
            if (!IsAttachedToWindow)
            {
                IsAttachedToWindow = true;
                OnAttachedToWindow();
            }
        }

        internal void DispatchDetachedFromWindow()
        {
            if (IsAttachedToWindow)
            {
                IsAttachedToWindow = false;
                OnDetachedFromWindow();
            }
        }
    }
}
