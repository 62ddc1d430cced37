using System.Collections.Generic;
using System.Reflection;
using DataLayer.Helpers;
using Xamarin.Forms;

namespace RenteRo.Tests
{
    /// <summary>
    /// An ISysNotificationManager that records the names of the members called on it.
    /// </summary>
    public class NotificationRecorder : DispatchProxy
    {
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Registers a new recorder as the app's ISysNotificationManager and returns it.
        /// </summary>
        public static NotificationRecorder Register()
        {
            var manager = Create<ISysNotificationManager, NotificationRecorder>();
            DependencyService.RegisterSingleton(manager);
            return (NotificationRecorder)(object)manager;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            lock (Calls)
                Calls.Add(method.Name);
            return null;
        }
    }
}
