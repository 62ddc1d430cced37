// Replacement for the Android host (no Android SDK here): Forms' Android platform start (Xamarin.Forms.Forms.Init).
using System.Collections;
using System.Reflection;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        // Installs the platform services and the phone's device info, registers the system
        // resources, the properties store and the exported renderers, and makes the calling
        // thread the main thread unless one drains the queue already.
        public static void Init(Context activity, Bundle bundle)
        {
            MainLooper.BindIfUnbound();
            Device.PlatformServices = new AndroidPlatformServices();
            Device.info?.Dispose();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Ticker.SetDefault(null);
            DependencyService.Register<PropertiesDeserializer>();
            DependencyService.Register<SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Xamarin.Forms.Platform.Android.Platform.SubscribeToDialogs();
            IsInitialized = true;
        }

        internal static void Reset()
        {
            IsInitialized = false;
            Application.ClearCurrent();
            Xamarin.Forms.Platform.Android.Platform.ClearDialogs();
            ClearDependencies();
            ClearLayoutChanges();
        }

        // A new process has no layout change waiting either: the main thread's queue that held
        // the resolution of the old one's is gone.
        private static void ClearLayoutChanges()
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            ((IList)typeof(Layout).GetField("s_resolutionList", flags).GetValue(null)).Clear();
            typeof(Layout).GetField("s_relayoutInProgress", flags).SetValue(null, false);
        }

        // A new process has no dependency registered or looked up yet.
        private static void ClearDependencies()
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            var type = typeof(DependencyService);
            type.GetField("s_initialized", flags).SetValue(null, false);
            ((IList)type.GetField("DependencyTypes", flags).GetValue(null)).Clear();
            ((IDictionary)type.GetField("DependencyImplementations", flags).GetValue(null)).Clear();
        }
    }
}
