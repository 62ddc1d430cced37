/*
 * Tiles are built once, in the constructor: one ActivityCategory per ActivityType except All,
 * placed three to a row in a grid inside a ScrollView. Every time the page appears, the counts are
 * read from the local database on a worker thread. They are then copied onto the categories on the
 * main thread, where the tiles bound to them pick up the change. Dispose only detaches the page
 * from the tiles' Tapped events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device's dashboard: a tile per activity category with its count of records and of new
    /// ones. A tile opens the category's list and marks its records seen.
    /// </summary>
    public class ActivitiesDashboardPage : ContentPage, IDisposable
    {
        private const int Columns = 3;

        // Tile colours, in the order of the activity types.
        private static readonly uint[] _colors = { 0x4CAF50, 0x2196F3, 0x00BCD4, 0xFF9800, 0x9C27B0, 0xE91E63, 0x3F51B5, 0x607D8B, 0xF44336, 0x795548 };

        private readonly DeviceObject _device;
        private readonly List<DashboardItemTemplate> _tiles = new List<DashboardItemTemplate>();
        private bool _isOpening;

        public ActivitiesDashboardPage(DeviceObject device)
        {
            _device = device;
            Title = device.Name;
            SetDynamicResource(BackgroundColorProperty, "BasePageColor");

            // Order follows Enum.GetValues, which sorts by numeric value, and Id is that number.
            // The colour index i counts categories after All is dropped and wraps with modulo, so
            // with ten colours an eleventh category would get the first colour again. This order
            // is also the order of the counts read in ReadCountersAsync.
            Categories = Enum.GetValues(typeof(ActivityType)).Cast<ActivityType>().Where(t => t != ActivityType.All)
                .Select((type, i) => new ActivityCategory
                {
                    Id = (int)type,
                    Type = type,
                    Name = EventType2TextConverter.ActivityType2PluralText(type),
                    BackgroundColor = ActivityCategory.ColorFromUINT(_colors[i % _colors.Length])
                }).ToList();

            var grid = new Grid { Padding = 10, RowSpacing = 10, ColumnSpacing = 10 };
            for (int i = 0; i < Columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < Categories.Count; i++)
            {
                var tile = new DashboardItemTemplate { BindingContext = Categories[i], HeightRequest = 110 };
                tile.Tapped += Tile_Tapped;
                _tiles.Add(tile);
                // Tile i goes to column i % 3, row i / 3, so the fifth tile (i = 4) lands in
                // column 1 of row 1.
                grid.Children.Add(tile, i % Columns, i / Columns);
            }
            Content = new ScrollView { Content = grid };
        }

        public IReadOnlyList<ActivityCategory> Categories { get; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The task is not awaited, so OnAppearing returns at once and the counts fill in
            // later; each appearance reads them again.
            _ = ReadCountersAsync();
        }

        /// <summary>
        /// Reads each category's count of records and of new records.
        /// </summary>
        public async Task ReadCountersAsync()
        {
            var db = LocalDatabaseAccess.Instance;
            // The two queries per category differ only in the last argument, and the result with
            // true becomes the badge. ToList runs them all inside Task.Run, off the UI thread, and
            // keeps them in the order of Categories, so counts[i] belongs to Categories[i].
            var counts = await Task.Run(() => Categories.Select(c => (all: db.CountActivities(_device.Id, c.Type, false), fresh: db.CountActivities(_device.Id, c.Type, true))).ToList());
            await Device.InvokeOnMainThreadAsync(() =>
            {
                for (int i = 0; i < Categories.Count; i++)
                {
                    Categories[i].TotalRecords = counts[i].all;
                    Categories[i].Badge = counts[i].fresh;
                }
            });
        }

        public void Dispose()
        {
            foreach (var tile in _tiles)
                tile.Tapped -= Tile_Tapped;
        }

        private async void Tile_Tapped(object sender, ActivityCategory category)
        {
            // A second tap while the list is being pushed opens nothing more.
            if (_isOpening)
                return;
            _isOpening = true;
            try
            {
                // Marking seen happens before the push. _isOpening is cleared in finally, so a
                // push that throws still lets the next tap through.
                LocalDatabaseAccess.Instance.MarkActivitiesSeen(_device.Id, category.Type);
                await Navigation.PushAsync(new ToolbarPage(_device, category.Type));
            }
            finally
            {
                _isOpening = false;
            }
        }
    }
}
