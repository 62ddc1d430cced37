// Replacement for the Android host (no Android SDK here): android.content.ComponentName.
namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            // Nulls are accepted here, whereas Android's constructor throws on a null package or
            // class name.
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public override bool Equals(object obj)
        {
            return obj is ComponentName other && other.PackageName == PackageName && other.ClassName == ClassName;
        }

        public override int GetHashCode()
        {
            return (PackageName + "/" + ClassName).GetHashCode();
        }

        public override string ToString()
        {
            return $"ComponentInfo{{{PackageName}/{ClassName}}}";
        }
    }
}
