// Replacement for the Android host (no Android SDK here): the [Application] manifest attribute; it names the application class.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }

        public bool LargeHeap { get; set; }
    }
}
