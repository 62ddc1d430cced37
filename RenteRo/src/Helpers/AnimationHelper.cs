using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenteRo.Helpers
{
    /// <summary>
    /// Forms' view animations whose tasks always end. Forms completes an animation through its
    /// ticker; when there is no ticker to run on or the system has animations off, the view takes
    /// its final value at once, and a ticker that stops ticking ends the animation at its final value
    /// a moment after its length. Each task answers like Forms': true when the animation was cut short.
    /// </summary>
    public static class AnimationHelper
    {
        // How long past its length an animation may lag before it is ended.
        const int StallMarginMs = 1000;

        public static Task<bool> FadeToExtended(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            return Run(view, nameof(ViewExtensions.FadeTo), length,
                () => view.FadeTo(opacity, length, easing),
                () => view.Opacity = opacity);
        }

        public static Task<bool> ScaleToExtended(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            return Run(view, nameof(ViewExtensions.ScaleTo), length,
                () => view.ScaleTo(scale, length, easing),
                () => view.Scale = scale);
        }

        public static Task<bool> TranslateToExtended(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            return Run(view, nameof(ViewExtensions.TranslateTo), length,
                () => view.TranslateTo(x, y, length, easing),
                () =>
                {
                    view.TranslationX = x;
                    view.TranslationY = y;
                });
        }

        /// <summary>
        /// Moves the view vertically only; its horizontal translation stays.
        /// </summary>
        public static Task<bool> TranslationYTo(this VisualElement view, double y, uint length = 250, Easing easing = null)
        {
            return TranslateToExtended(view, view.TranslationX, y, length, easing);
        }

        static async Task<bool> Run(VisualElement view, string animationName, uint length, Func<Task<bool>> animate, Action setFinalValue)
        {
            if (!AnimationsEnabled())
            {
                setFinalValue();
                return false;
            }

            var animation = animate();
            if (await Task.WhenAny(animation, Task.Delay((int)length + StallMarginMs)).ConfigureAwait(false) == animation)
                return animation.Result;

            // The ticker has stalled: the view jumps to the end on the UI thread and the caller goes on.
            Device.BeginInvokeOnMainThread(() =>
            {
                view.AbortAnimation(animationName);
                setFinalValue();
            });
            return true;
        }

        static bool AnimationsEnabled()
        {
            try
            {
                return Ticker.Default.SystemEnabled;
            }
            catch (InvalidOperationException)
            {
                // Before Forms is initialised there is no ticker.
                return false;
            }
        }
    }
}
