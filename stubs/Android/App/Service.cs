// Replacement for the Android host (no Android SDK here): android.app.Service; ActivityThread creates it and drives its lifecycle.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract class Service : Context
    {
        protected Service()
        {
        }

        // The id of the notification shown while the service runs in the foreground.
        internal int? ForegroundId { get; private set; }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnTaskRemoved(Intent rootIntent)
        {
        }

        public virtual bool OnUnbind(Intent intent)
        {
            return false;
        }

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification)
        {
            ActivityThread.NotificationManager.Notify(id, notification);
            ForegroundId = id;
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && ForegroundId.HasValue)
            {
                ActivityThread.NotificationManager.Cancel(ForegroundId.Value);
            }
            ForegroundId = null;
        }

        public void StopSelf()
        {
            ActivityThread.StopSelf(this);
        }
    }
}
