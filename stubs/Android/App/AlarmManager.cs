// Replacement for the Android host (no Android SDK here): android.app.AlarmManager. Alarms are recorded with their
// PendingIntent; the host fires them (nothing fires on its own).
using System.Collections.Generic;

namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalFifteenMinutes = 900000;
        public const long IntervalHalfHour = 2 * IntervalFifteenMinutes;
        public const long IntervalHour = 2 * IntervalHalfHour;

        private readonly object _lock = new object();
        private readonly List<Alarm> _alarms = new List<Alarm>();

        internal AlarmManager()
        {
        }

        public IReadOnlyList<Alarm> Alarms
        {
            get
            {
                lock (_lock)
                {
                    return _alarms.ToArray();
                }
            }
        }

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Set(new Alarm(this, type, triggerAtMillis, intervalMillis, true, operation));
        }

        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Set(new Alarm(this, type, triggerAtMillis, intervalMillis, false, operation));
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_lock)
            {
                _alarms.RemoveAll(a => a.Operation == operation);
            }
        }

        // A new alarm with the same PendingIntent replaces the old one.
        private void Set(Alarm alarm)
        {
            lock (_lock)
            {
                _alarms.RemoveAll(a => a.Operation == alarm.Operation);
                _alarms.Add(alarm);
            }
        }

        public sealed class Alarm
        {
            private readonly AlarmManager _owner;

            internal Alarm(AlarmManager owner, AlarmType type, long triggerAtMillis, long intervalMillis, bool exact, PendingIntent operation)
            {
                _owner = owner;
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                IntervalMillis = intervalMillis;
                Exact = exact;
                Operation = operation;
            }

            public AlarmType Type { get; }

            public long TriggerAtMillis { get; private set; }

            public long IntervalMillis { get; }

            public bool Exact { get; }

            public PendingIntent Operation { get; }

            // Sends the alarm's PendingIntent; a repeating alarm moves on by its interval, and an
            // alarm whose PendingIntent was cancelled is dropped.
            public void Fire()
            {
                if (Operation.IsCancelled)
                {
                    _owner.Cancel(Operation);
                    return;
                }
                TriggerAtMillis += IntervalMillis;
                Operation.Send();
            }
        }
    }
}
