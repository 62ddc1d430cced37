// Replacement for the Android host (no Android SDK here): the device info Forms' Android platform gives: a phone (360 x 640
// dp at 3 pixels per dp) whose size and orientation follow the configuration.
using Android.App;
using Android.Content.Res;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class PhoneDeviceInfo : DeviceInfo
    {
        public PhoneDeviceInfo()
        {
            Refresh();
        }

        public override Size PixelScreenSize => new Size(ScaledScreenSize.Width * ScalingFactor, ScaledScreenSize.Height * ScalingFactor);

        public override Size ScaledScreenSize => new Size(ActivityThread.Configuration.ScreenWidthDp, ActivityThread.Configuration.ScreenHeightDp);

        public override double ScalingFactor => 3;

        public void Refresh()
        {
            CurrentOrientation = ActivityThread.Configuration.Orientation == Orientation.Landscape
                ? DeviceOrientation.Landscape
                : DeviceOrientation.Portrait;
            OnPropertyChanged(nameof(ScaledScreenSize));
            OnPropertyChanged(nameof(PixelScreenSize));
        }
    }
}
