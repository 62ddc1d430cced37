using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// A device's activities as the list shows them: pages of FrameSize records that match
    /// SearchParams, read from the local database, the selection and the commands on it.
    /// </summary>
    public class EventItemsViewModel : ObservableObject
    {
        private readonly DeviceObject _device;
        private readonly List<ItemBaseObject> _selection = new List<ItemBaseObject>();

        public EventItemsViewModel(DeviceObject device, ActivityFilterParameters filter)
        {
            _device = device;
            SearchParams = filter;
            LoadMoreItemsCommand = new Command(p => _ = LoadMoreItemsAsync(p as ActivityFilterParameters ?? SearchParams));
            ItemCommands = new List<ItemCommand>
            {
                new ItemCommand("remove", () => !IsSelectionEmpty, RemoveSelectedAsync),
                new ItemCommand("toggle_favorite", () => !IsSelectionEmpty, ToggleFavoriteAsync),
                new ItemCommand("copy2clipboard", () => !IsSelectionEmpty, () => Run("copy2clipboard",
                    () => DependencyService.Get<IShareable>().CopyToClipboard(string.Join(Environment.NewLine + Environment.NewLine, SelectedItems.Select(ToText))))),
                new ItemCommand("share", () => SharedFile != null, () => Run("share",
                    () => DependencyService.Get<IShareable>().OpenShareIntent(SelectedItems.First().Title ?? SharedFile.FileName, SharedFile.LocalPath, SharedFile.MimeType))),
                new ItemCommand("open_url", () => Uri.IsWellFormedUriString(Single?.URL, UriKind.Absolute), () => Run("open_url",
                    () => Device.OpenUri(new Uri(Single.URL)))),
                new ItemCommand("open_GP", () => Single?.Type == (int)ActivityType.AppAction && !string.IsNullOrEmpty(Single.AppName), () => Run("open_GP",
                    () => DependencyService.Get<IShareable>().OpenAppSource(Single.AppName, null))),
                // The page opens the map of the device's locations on the selected record's day
                // when this command reports.
                new ItemCommand("open_map", () => Single != null, () => Run("open_map", () => { })),
            };
        }

        public ActivityFilterParameters SearchParams { get; set; }

        /// <summary>
        /// Every record loaded since the list was cleared.
        /// </summary>
        public List<ActivityObject> Items { get; } = new List<ActivityObject>();

        /// <summary>
        /// The last page loaded; a full page means more records may follow.
        /// </summary>
        public List<ActivityObject> NewItems { get; } = new List<ActivityObject>();

        public int FrameSize { get; set; } = 20;

        /// <summary>
        /// Loads the next page for the filter given (the current one when none is).
        /// </summary>
        public ICommand LoadMoreItemsCommand { get; }

        /// <summary>
        /// Raised on the main thread after a page was added to Items.
        /// </summary>
        public event EventHandler ItemsLoaded;

        /// <summary>
        /// Raised on the main thread after an item command ran, with its StringID.
        /// </summary>
        public event EventHandler<string> CommandExecuted;

        public IEnumerable<ItemCommand> ItemCommands { get; }

        public IEnumerable<ActivityObject> SelectedItems => _selection.OfType<ActivityObject>();

        public bool IsSelectionEmpty => _selection.Count == 0;

        private ActivityObject Single => _selection.Count == 1 ? _selection[0] as ActivityObject : null;

        // The loaded file of the one selected record, which share hands on.
        private AttachmentObject SharedFile => Single?.Attachments.FirstOrDefault(a => !string.IsNullOrEmpty(a.LocalPath));

        public void AddItem2Selection(ItemBaseObject item) => _selection.Add(item);

        public void RemoveItemFromSelection(ItemBaseObject item) => _selection.Remove(item);

        public void ClearItemSelection() => _selection.Clear();

        /// <summary>
        /// Reads the page after the records already loaded, then on the main thread appends it to
        /// Items, makes it NewItems and raises ItemsLoaded.
        /// </summary>
        public async Task LoadMoreItemsAsync(ActivityFilterParameters filter)
        {
            int skip = Items.Count, take = FrameSize;
            var (lower, upper) = filter.GetTimeBounds();
            var extra = filter.GetExtraParams();
            var page = await Task.Run(() => LocalDatabaseAccess.Instance.GetActivities(_device.Id, filter.ActType, filter.Text, lower, upper,
                filter.FavoritesOnly, extra, filter.NewestFirst, skip, take));
            await Device.InvokeOnMainThreadAsync(() =>
            {
                Items.AddRange(page);
                NewItems.Clear();
                NewItems.AddRange(page);
                ItemsLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Deletes the selected records; they leave Items too, so the next page starts right.
        /// </summary>
        private async Task RemoveSelectedAsync()
        {
            var removed = SelectedItems.ToList();
            await LocalDatabaseAccess.Instance.RemoveActivitiesAsync(removed);
            Items.RemoveAll(a => removed.Any(r => r.Id == a.Id));
            ClearItemSelection();
            await Run("remove", () => { });
        }

        /// <summary>
        /// Bookmarks the selection, or clears the bookmarks when the first selected one has one.
        /// </summary>
        private Task ToggleFavoriteAsync()
        {
            var selected = SelectedItems.ToList();
            LocalDatabaseAccess.Instance.SetBookmark(selected, !selected[0].IsBookmark);
            return Run("toggle_favorite", () => { });
        }

        private Task Run(string stringId, Action action)
        {
            action();
            return Device.InvokeOnMainThreadAsync(() => CommandExecuted?.Invoke(this, stringId));
        }


        /// <summary>
        /// A record as text for the clipboard: its time and whatever it holds.
        /// </summary>
        private static string ToText(ActivityObject activity)
        {
            var parts = new[] { activity.TimeStampLocal.ToString("g"), activity.ContactName, activity.PhoneNumber, activity.AppName, activity.Title, activity.Text, activity.URL };
            return string.Join(Environment.NewLine, parts.Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
