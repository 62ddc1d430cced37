// Replacement for the Android host (no Android SDK here): Android.Runtime.GeneratedEnumAttribute.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
