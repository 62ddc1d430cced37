// Replacement for the Android host (no Android SDK here): android.os.Parcelable.
namespace Android.OS
{
    public interface IParcelable
    {
    }
}
