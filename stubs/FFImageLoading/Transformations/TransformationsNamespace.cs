// Small replacement for the FFImageLoading library (not served by the registry).
// The app imports this namespace but applies no transformation, so it holds no public type; this
// class only makes the namespace exist.
namespace FFImageLoading.Transformations
{
    internal static class TransformationsNamespace
    {
    }
}
