using Android.Content;
using Android.Net;
using DataLayer.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(RenteRo.Droid.ConnectionInfo))]

namespace RenteRo.Droid
{
    /// <summary>
    /// The connection as Android's ConnectivityManager reports the active network.
    /// </summary>
    public class ConnectionInfo : IConnectionInfo
    {
        public bool IsWiFiConnected()
        {
            var manager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
            return manager.ActiveNetworkInfo?.Type == ConnectivityType.Wifi;
        }
    }
}
