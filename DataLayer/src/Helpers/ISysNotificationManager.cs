using System;

namespace DataLayer.Helpers
{
    /// <summary>
    /// Posts and cancels the system notifications of the sync, the storage, the licence and the login.
    /// </summary>
    public interface ISysNotificationManager
    {
        void MakeProgressNotification(string text, int num, int max);

        void CancelProgressNotification();

        void MakeStatusNotification(DateTime lastUpdate, int lastNewCnt, int totalNewCnt);

        void CancelStatusNotification();

        /// <summary>
        /// Tells that a sync loaded nothing for want of a Wi-Fi connection.
        /// </summary>
        void MakeNoWiFiNotification();

        void MakeStorageUnavailableNotification();

        void CancelStorageUnavailableNotification();

        void MakeCopyProgressNotification(string text, int num, int max);

        void CancelCopyProgressNotification();

        void MakeLicenseErrorNotification();

        void CancelLicenseErrorNotification();

        void MakeUnauthorizedWarning();
    }
}
