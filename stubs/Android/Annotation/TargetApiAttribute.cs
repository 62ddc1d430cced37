// Replacement for the Android host (no Android SDK here): Android.Annotation.TargetApiAttribute.
using System;

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TargetApiAttribute : Attribute
    {
    }
}
