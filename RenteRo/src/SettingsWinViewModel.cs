using System.Windows.Input;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device's own settings page: the device edited in place, and the command that stores it.
    /// </summary>
    public class SettingsWinViewModel
    {
        public SettingsWinViewModel(DeviceObject device)
        {
            Device = device;
            SaveChangesCmd = new Command(() => LocalDatabaseAccess.Instance.SaveDevices(new[] { Device }));
        }

        public DeviceObject Device { get; }

        public ICommand SaveChangesCmd { get; }
    }
}
