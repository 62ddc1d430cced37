/*
 * Hides the status bar while its page is attached. On attach it saves the host activity's window
 * flags and adds Fullscreen and TranslucentNavigation, and on detach it puts the saved flags back.
 */
using System;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace RenteRo.Droid
{
    public class NoStatusBarPageRenderer : PageRenderer
    {
        /// <summary>
        /// Holds the window flags as they were before this page attached, so they can be restored
        /// on detach.
        /// </summary>
        private WindowManagerFlags _originalFlags;

        public NoStatusBarPageRenderer(Context context) : base(context)
        {

        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            var activity = Context.GetActivity();
            if (activity != null)
            {
                var attrs = activity.Window.Attributes;


                _originalFlags = attrs.Flags;

                attrs.Flags |= WindowManagerFlags.Fullscreen;
                attrs.Flags |= WindowManagerFlags.TranslucentNavigation;

                // The changed flags take effect only when the attributes are assigned back to the
                // window.
                activity.Window.Attributes = attrs;

            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            var activity = Context.GetActivity();
            if (activity != null)
            {
                var attrs = activity.Window.Attributes;

                attrs.Flags = _originalFlags;

                activity.Window.Attributes = attrs;
            }
        }

        public override void OnStartTemporaryDetach()
        {
            base.OnStartTemporaryDetach();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
        }
    }
}
