using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// A device's calendar events that overlap the range of SearchParams (a month on the
    /// activity page), read from the local database.
    /// </summary>
    public class CalendarItemsViewModel : ObservableObject
    {
        private readonly DeviceObject _device;

        public CalendarItemsViewModel(DeviceObject device, DateRangeSearch range)
        {
            _device = device;
            SearchParams = range;
            LoadMoreItemsCommand = new Command(p => _ = LoadItemsAsync(p as DateRangeSearch ?? SearchParams));
        }

        public DateRangeSearch SearchParams { get; }

        public List<CalendarObject> Items { get; } = new List<CalendarObject>();

        /// <summary>
        /// Replaces Items with the events of the range given.
        /// </summary>
        public ICommand LoadMoreItemsCommand { get; }

        /// <summary>
        /// Raised on the main thread after Items was replaced.
        /// </summary>
        public event EventHandler ItemsLoaded;

        public async Task LoadItemsAsync(DateRangeSearch range)
        {
            DateTime lower = range.LowerDate, upper = range.UpperDate;
            var events = await Task.Run(() => LocalDatabaseAccess.Instance.GetCalendarEvents(_device.Id, lower, upper));
            await Device.InvokeOnMainThreadAsync(() =>
            {
                Items.Clear();
                Items.AddRange(events);
                ItemsLoaded?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
