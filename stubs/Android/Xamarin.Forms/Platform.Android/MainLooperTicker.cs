// Replacement for the Android host (no Android SDK here): the animation ticker of Forms' Android platform; it ticks on the
// main thread every 16 ms while animations run, unless the device has animations turned off.
using System;
using Android.OS;
using Android.Provider;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class MainLooperTicker : Ticker
    {
        private const int FrameMs = 16;

        private object _frame;

        public override bool SystemEnabled => Settings.Global.GetFloat(null, Settings.Global.AnimatorDurationScale, 1f) != 0f;

        protected override void EnableTimer()
        {
            _frame = MainLooper.PostDelayed(Tick, TimeSpan.FromMilliseconds(FrameMs));
        }

        protected override void DisableTimer()
        {
            MainLooper.RemoveCallbacks(_frame);
            _frame = null;
        }

        private void Tick()
        {
            _frame = MainLooper.PostDelayed(Tick, TimeSpan.FromMilliseconds(FrameMs));
            SendSignals(FrameMs);
        }
    }
}
