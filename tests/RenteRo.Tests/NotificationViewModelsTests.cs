using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The notifications strip and page models over a fresh database.
    /// </summary>
    [Collection("DependencyService")]
    public class NotificationViewModelsTests : IDisposable
    {
        private readonly string _folder;

        public NotificationViewModelsTests()
        {
            _folder = TestPlatform.UseFreshFolder();
            LocalDatabaseAccess.CloseInstance();
        }

        public void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task StripShowsPostedNoticesAndDropsADismissedOneThatThePageListsUntilClearAll()
        {
            const long storage = NotificationsManager.StorageNotificationId;
            NotificationRecorder.Register();
            LocalDatabaseAccess.Instance.SaveNotifications(new[]
            {
                new NotificationObject { Id = 901, Type = NotificationType.NewRecords, Notification = "New", TimeStamp = DateTime.UtcNow.AddMinutes(-1), CanDismiss = true }
            });
            var strip = BriefNotificationViewModel.GlobalInstance;
            await strip.LoadNotificationsAsync();

            // The storage notice reaches the strip as soon as the data layer posts it.
            DataRequestService.Instance.OnStorageUnavailable();
            Assert.Equal(new long[] { storage, 901 }, strip.NotificationsArray.Select(n => n.Id));

            strip.ResetActiveNotificationCommand.Execute(901);
            await strip.LoadNotificationsAsync();
            Assert.Equal(new long[] { storage }, strip.NotificationsArray.Select(n => n.Id));

            var page = new FullNotificationsViewModel();
            await page.LoadNotificationsAsync();
            Assert.Equal(new long[] { storage, 901 }, page.Notifications.Select(n => n.Id));

            await page.ClearNotificationsAsync();
            // The storage notice may not be dismissed, so it stays.
            Assert.Equal(new long[] { storage }, page.Notifications.Select(n => n.Id));
            Assert.Equal(new long[] { storage }, strip.NotificationsArray.Select(n => n.Id));
            Assert.False(page.IsBusy);
        }
    }
}
