// A small replacement for the Plugin.SecureStorage library (not served by the registry).
namespace Plugin.SecureStorage
{
    /// <summary>
    /// Settings of the password-protected store. Empty until the app sets it, which is what the
    /// receivers test before they configure the storage.
    /// </summary>
    public static class ProtectedFileImplementation
    {
        public static string StoragePassword { get; set; }
    }
}
