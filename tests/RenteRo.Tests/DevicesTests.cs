using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Plugin.SecureStorage;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The devices list through its view model, on a fresh database.
    /// </summary>
    [Collection("Server")]
    public class DevicesTests : IDisposable
    {
        private readonly string _folder;

        public DevicesTests(ServerClientTests.Server server)
        {
            _folder = TestPlatform.UseFreshFolder();
            LocalDatabaseAccess.CloseInstance();
            NotificationRecorder.Register();
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
        }

        public void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task HiddenArchivedAndInactiveDevicesKeepTheirTogglesAndComeBack()
        {
            var db = LocalDatabaseAccess.Instance;
            db.SaveDevices(new[]
            {
                new DeviceObject { Id = 1, Name = "A", IsActive = true },
                new DeviceObject { Id = 2, Name = "B", IsActive = true, IsDeleted = true },
                new DeviceObject { Id = 3, Name = "C" }
            });
            db.SaveActivities(new[] { new ActivityObject { Id = 7, DeviceId = 1, Type = (int)ActivityType.Call, TimeStamp = DateTime.UtcNow } });
            var settings = LocalDatabaseAccess.GlobalSettings;
            var devices = new DevicesViewModel();

            await devices.LoadDevicesAsync();
            Assert.Equal(new[] { "A", "B", "C" }, devices.Devices.Select(d => d.Name));
            Assert.Equal(1, devices.Devices[0].Badge);
            Assert.True(devices.HasNoLicense);

            settings.HideArchiveDevices = settings.HideInactiveDevices = true;
            await devices.LoadDevicesAsync();
            Assert.Equal(new[] { "A" }, devices.Devices.Select(d => d.Name));
            Assert.True(devices.HasArchiveDevices && devices.HasInactiveDevices);

            settings.HideArchiveDevices = false;
            await devices.LoadDevicesAsync();
            Assert.Equal(new[] { "A", "B" }, devices.Devices.Select(d => d.Name));
        }

        [Fact]
        public async Task UpdateSyncsTheDevicesWithTheirNewRecords()
        {
            await DataRequestService.ServerAPI.ReceiveAccessToken(CancellationToken.None, "parent@example.com", "Parent2024");
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = Path.Combine(_folder, "media");
            var devices = new DevicesViewModel();

            await devices.UpdateDevicesAsync();

            Assert.Equal(new[] { "Jamie's phone", "Robin's tablet" }, devices.Devices.Select(d => d.Name));
            Assert.Equal(new[] { 39, 4 }, devices.Devices.Select(d => d.Badge));
            Assert.False(devices.IsBusy);
            Assert.True(devices.HasNoLicense);
        }
    }
}
