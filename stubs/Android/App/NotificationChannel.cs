// Replacement for the Android host (no Android SDK here): android.app.NotificationChannel.
namespace Android.App
{
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }
    }
}
