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
    /// The devices list through its view model, on a fresh database.
    /// </summary>
    [Collection("DependencyService")]
    public class DevicesTests : IDisposable
    {
        private readonly string _folder;

        public DevicesTests()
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
    }
}
