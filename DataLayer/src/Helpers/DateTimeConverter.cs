using System;

namespace DataLayer.Helpers
{
    public static class DateTimeConverter
    {
        private static readonly DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, the unit of Android's notification times. A time
        /// that is not marked UTC is taken as local.
        /// </summary>
        public static long DateTimeToUnixTime(DateTime time)
        {
            return (long)(time.ToUniversalTime() - _unixEpoch).TotalMilliseconds;
        }
    }
}
