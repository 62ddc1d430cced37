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
        public async Task StripDropsADismissedNoticeThatThePageListsUntilClearAll()
        {
            var now = DateTime.UtcNow;
            LocalDatabaseAccess.Instance.SaveNotifications(new[]
            {
                new NotificationObject { Id = 901, Type = NotificationType.NewRecords, Notification = "New", TimeStamp = now, CanDismiss = true },
                new NotificationObject { Id = 902, Type = NotificationType.Storage, Notification = "Storage", TimeStamp = now.AddMinutes(-1), CanDismiss = false }
            });
            var strip = BriefNotificationViewModel.GlobalInstance;

            await strip.LoadNotificationsAsync();
            Assert.Equal(new long[] { 901, 902 }, strip.NotificationsArray.Select(n => n.Id));

            strip.ResetActiveNotificationCommand.Execute(901);
            await strip.LoadNotificationsAsync();
            Assert.Equal(new long[] { 902 }, strip.NotificationsArray.Select(n => n.Id));

            var page = new FullNotificationsViewModel();
            await page.LoadNotificationsAsync();
            Assert.Equal(new long[] { 901, 902 }, page.Notifications.Select(n => n.Id));

            await page.ClearNotificationsAsync();
            Assert.Equal(new long[] { 902 }, page.Notifications.Select(n => n.Id));
            Assert.Equal(new long[] { 902 }, strip.NotificationsArray.Select(n => n.Id));
            Assert.False(page.IsBusy);
        }
    }
}
