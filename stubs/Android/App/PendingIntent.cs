// Replacement for the Android host (no Android SDK here): android.app.PendingIntent. The process keeps one PendingIntent per
// kind, request code and intent (extras aside), as Android does, until it is cancelled.
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        private enum Kind
        {
            Activity,
            Broadcast,
            Service
        }

        private static readonly object s_lock = new object();
        private static readonly List<PendingIntent> s_active = new List<PendingIntent>();

        private readonly Kind _kind;
        private readonly int _requestCode;

        private PendingIntent(Kind kind, int requestCode, Intent intent)
        {
            _kind = kind;
            _requestCode = requestCode;
            Intent = intent;
        }

        public Intent Intent { get; }

        public bool IsCancelled { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Activity, requestCode, intent, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Broadcast, requestCode, intent, flags);
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Service, requestCode, intent, flags);
        }

        public void Cancel()
        {
            lock (s_lock)
            {
                s_active.Remove(this);
                IsCancelled = true;
            }
        }

        // Delivers the intent as the app that made it would have sent it.
        public void Send()
        {
            if (IsCancelled)
            {
                throw new CanceledException();
            }
            var intent = new Intent(Intent);
            switch (_kind)
            {
                case Kind.Activity:
                    ActivityThread.StartActivity(intent, null, -1);
                    break;
                case Kind.Broadcast:
                    ActivityThread.SendBroadcast(intent);
                    break;
                default:
                    ActivityThread.StartService(intent);
                    break;
            }
        }

        internal static void Clear()
        {
            lock (s_lock)
            {
                s_active.Clear();
            }
        }

        /// <summary>
        /// Only NoCreate, CancelCurrent and UpdateCurrent are honoured here. OneShot is ignored, so
        /// a one-shot PendingIntent stays active and can be sent again, unlike on Android, where it
        /// can be sent only once.
        /// </summary>
        private static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (s_lock)
            {
                var existing = s_active.Find(p => p._kind == kind && p._requestCode == requestCode && p.Intent.FilterEquals(intent));
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return existing;
                }
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancel();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        existing.Intent.ReplaceExtras(intent);
                    }
                    return existing;
                }
                var created = new PendingIntent(kind, requestCode, new Intent(intent));
                s_active.Add(created);
                return created;
            }
        }

        public class CanceledException : System.Exception
        {
        }
    }
}
