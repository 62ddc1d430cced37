namespace Xtension.Core
{
    /// <summary>
    /// The services that the platform part (Xtension.Android.Core) sets up at start and keeps
    /// current from the device's configuration; the shared code and the markup read them.
    /// </summary>
    public static class PlatformInstance
    {
        public static CultureService CultureService { get; } = new CultureService();

        public static DeviceOrientationService DeviceOrientationService { get; } = new DeviceOrientationService();
    }
}
