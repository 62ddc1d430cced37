// A small replacement for the Plugin.SecureStorage library (not served by the registry).
namespace Plugin.SecureStorage
{
    /// <summary>
    /// Where the Android implementation keeps the values. The background receivers name the store
    /// PreferencesProtected, the activity AndroidKeyStore: both must reach the values the other
    /// wrote, so they are one store under two names.
    /// </summary>
    public enum StorageTypes
    {
        AndroidKeyStore,
        PreferencesProtected = AndroidKeyStore
    }
}
