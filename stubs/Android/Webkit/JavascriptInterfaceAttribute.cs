// Replacement for the Android host (no Android SDK here): the @JavascriptInterface annotation; only such methods are visible to page script.
using System;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }
}
