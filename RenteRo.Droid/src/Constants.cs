/*
 * Holds the notification IDs and intent action strings for the Android project.
 * DataExchangeService uses SERVICE_RUNNING_NOTIFICATION_ID for its foreground notification and
 * branches on the start, stop, reload-attachments and continue actions.
 */
namespace RenteRo.Droid
{
    public static class Constants
    {
        /// <summary>
        /// Each ID is distinct. Android replaces a posted notification that has the same ID, so
        /// each kind of notification only ever replaces its own earlier one.
        /// </summary>
        public const int SERVICE_RUNNING_NOTIFICATION_ID = 10000;
        public const int NEW_RECORDS_NOTIFICATION_ID = 10001;
        public const int STORAGE_ERROR_NOTIFICATION_ID = 10002;
        public const int RELOCATION_SERVICE_RUNNING_NOTIFICATION_ID = 10003;
        public const int LICENSE_ERROR_NOTIFICATION_ID = 10004;
        public const int AUTH_ERROR_NOTIFICATION_ID = 10005;

        /// <summary>
        /// OnStartCommand compares these action strings with Equals, so they must match exactly,
        /// including case.
        /// </summary>
        public const string ACTION_BOOT_START_SERVICE = "ExchangeService.action.BOOT_START_SERVICE";
        public const string ACTION_START_SERVICE = "ExchangeService.action.START_SERVICE";
        public const string ACTION_STOP_SERVICE = "ExchangeService.action.STOP_SERVICE";
        public const string ACTION_RESET_DATABASE = "ExchangeService.action.RESET_DATABASE";
        public const string ACTION_RELOAD_ATTACHMENTS = "ExchangeService.action.RELOAD_ATTACHMENTS";
        public const string ACTION_CONTINUE_SERVICE = "ExchangeService.action.CONTINUE_SERVICE";

        public const string ACTION_MOUNT_MEDIA = "ExchangeService.action.MOUNT_MEDIA";
        public const string ACTION_MAIN_ACTIVITY = "ExchangeService.action.MAIN_ACTIVITY";
    }
}
