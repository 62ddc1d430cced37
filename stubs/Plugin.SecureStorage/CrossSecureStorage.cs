// A small replacement for the Plugin.SecureStorage library (not served by the registry).
namespace Plugin.SecureStorage
{
    /// <summary>
    /// Entry point of the secure storage: one store for the whole process.
    /// </summary>
    public static class CrossSecureStorage
    {
        private static readonly SecureStorageImplementation _current = new SecureStorageImplementation();

        public static SecureStorageImplementation Current => _current;
    }
}
