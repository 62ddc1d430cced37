// Small replacement for the FFImageLoading library (not served by the registry).
// It draws nothing itself: the image is shown as a Forms Image, and a new source ends its load with Finish.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(
            nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleWidthProperty = BindableProperty.Create(
            nameof(DownsampleWidth), typeof(double), typeof(CachedImage), 0.0);

        /// <summary>
        /// Raised after each new source has loaded, on the main thread.
        /// </summary>
        public event EventHandler<CachedImageEvents.FinishEventArgs> Finish;

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public double DownsampleWidth
        {
            get => (double)GetValue(DownsampleWidthProperty);
            set => SetValue(DownsampleWidthProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName && Source != null)
            {
                // The library finishes a load after the setter has returned, never inside it.
                Device.BeginInvokeOnMainThread(() => Finish?.Invoke(this, new CachedImageEvents.FinishEventArgs()));
            }
        }
    }
}
