// Replacement for the Android host (no Android SDK here): the [BroadcastReceiver] manifest attribute; such classes receive broadcasts.
using System;

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }

        public bool Enabled { get; set; } = true;
    }
}
