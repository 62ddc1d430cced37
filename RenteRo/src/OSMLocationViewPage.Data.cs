using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using DataLayer;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The map page's data side: the device's console, the filter fields (the page is its own
    /// binding context), the locations query and the markers sent to the map's script.
    /// </summary>
    public partial class OSMLocationViewPage
    {
        // The search range's upper time when the whole day is searched.
        private static readonly TimeSpan EndOfDay = TimeSpan.FromDays(1) - TimeSpan.FromMilliseconds(1);
        // How many times the first recovery waits for the map to load.
        private const int MaxBusyWaits = 5;

        private DataLayer.Console _console;
        private ConsoleUser _consoleUser;
        // Activity types whose records carry a position.
        private readonly List<int> availableParamIndexes = new List<int>();
        // True until the first appearance has started the map's recovery.
        private bool initialRecover = true;
        // Time the map is given to load before it is recovered.
        private readonly TimeSpan requeryTS = TimeSpan.FromSeconds(2);
        // Held while the map is recovered or the console replaced.
        private readonly Mutex _mutex = new Mutex();
        // Times the recovery has waited for the map to load.
        private int _busyWCount;
        // Set from the script's thread when the map has loaded.
        private volatile bool _mapLoaded;

        private DateTime _date, _lowerDate, _upperDate;
        private TimeSpan _lowerTime, _upperTime;
        private bool _isFilterApplied, _canPlay;
        private int _actTypeIndex;
        // The locations whose markers the map shows.
        private List<LocationObject> _locations = new List<LocationObject>();

        /// <summary>
        /// The map of a device's locations on the day of act; title is the page's title.
        /// </summary>
        public OSMLocationViewPage(ActivityObject act, string title) : this()
        {
            Title = title;
            // The page has its own tool panel with a back button.
            NavigationPage.SetHasNavigationBar(this, false);
            _console = new DataLayer.Console(act.DeviceId);
            _consoleUser = _console.SelectedUser;
            PredefinedActTypes = _console.ConsoleParameters.Values.Where(p => p.HoldsGeo).Select(p => ((ActivityType)p.ID).ToString()).ToList();
            Date = LowerDate = UpperDate = act.TimeStampLocal.Date;
            UpperTime = EndOfDay;
            OSMView.OnLoad += (sender, data) => _mapLoaded = true;
            OSMView.OnError += (sender, data) => DependencyService.Get<ILogProvider>().GetLogger().Warning("Map page error: {0}", data);
            OSMView.OnItemSelected += (sender, data) => Device.BeginInvokeOnMainThread(() => ShowPreview(data));
            BindingContext = this;
        }

        #region Binding context

        public string Description { get; set; }

        /// <summary>
        /// True once the search panel's range is applied: the tool panel then shows it instead
        /// of the day selector.
        /// </summary>
        public bool IsFilterApplied { get => _isFilterApplied; set => ObservableObject.SetProperty(ref _isFilterApplied, value, OnPropertyChanged); }

        /// <summary>
        /// The day shown while no filter is applied.
        /// </summary>
        public DateTime Date { get => _date; set => ObservableObject.SetProperty(ref _date, value, OnPropertyChanged); }

        /// <summary>
        /// True when the range has locations to show.
        /// </summary>
        public bool CanPlay { get => _canPlay; set => ObservableObject.SetProperty(ref _canPlay, value, OnPropertyChanged); }

        public DateTime LowerDate { get => _lowerDate; set => ObservableObject.SetProperty(ref _lowerDate, value, OnPropertyChanged); }

        public TimeSpan LowerTime { get => _lowerTime; set => ObservableObject.SetProperty(ref _lowerTime, value, OnPropertyChanged); }

        public DateTime UpperDate { get => _upperDate; set => ObservableObject.SetProperty(ref _upperDate, value, OnPropertyChanged); }

        public TimeSpan UpperTime { get => _upperTime; set => ObservableObject.SetProperty(ref _upperTime, value, OnPropertyChanged); }

        /// <summary>
        /// Names of the activity types whose records carry a position.
        /// </summary>
        public List<string> PredefinedActTypes { get; private set; }

        public int ActTypeIndex { get => _actTypeIndex; set => ObservableObject.SetProperty(ref _actTypeIndex, value, OnPropertyChanged); }

        public string NetworkName { get; set; }

        #endregion  // Binding context

        /// <summary>
        /// The map shows the locations that the sync stored; the app gets no live position.
        /// </summary>
        private bool UseLiveData => false;

        /// <summary>
        /// True when the system has animations off: the search panel then moves at once.
        /// </summary>
        private bool Optimizations
        {
            get
            {
                try
                {
                    return !Ticker.Default.SystemEnabled;
                }
                catch (InvalidOperationException)
                {
                    // Before Forms is initialised there is no ticker.
                    return true;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PageOnAppearing();
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void PagePanToTop()
        {
            searchPannel.TranslationY = 0;
        }

        private void PagePanToDown()
        {
            searchPannel.TranslationY = -290;
        }

        /// <summary>
        /// Until a filter is applied, the search fields hold the whole day shown.
        /// </summary>
        private void ApplyUserSettings(bool liveData)
        {
            if (IsFilterApplied)
                return;
            LowerDate = UpperDate = Date;
            LowerTime = TimeSpan.Zero;
            UpperTime = EndOfDay;
        }

        private void ExecuteFilteredRefresh()
        {
            GetLocationData(!UseLiveData);
        }

        /// <summary>
        /// Sends the device's stored locations in the search fields' range to the map as markers
        /// (a marker's Info is the location's Id); fromHistory is always true here (UseLiveData).
        /// </summary>
        private void GetLocationData(bool fromHistory)
        {
            DateTime lower = dtMin.Date + lowerTime.Time, upper = dtMax.Date + upperTime.Time;
            _locations = LocalDatabaseAccess.Instance.GetLocations(_consoleUser.ID, lower, upper);
            var markers = _locations
                .Select(l => new OSMMarkerData(l.Latitude.ToString(CultureInfo.InvariantCulture), l.Longitude.ToString(CultureInfo.InvariantCulture),
                    l.TimeStampLocal.ToString("t"), null, l.Id.ToString(CultureInfo.InvariantCulture), null))
                .ToList();
            CanPlay = markers.Count > 0;
            OSMView.ExecuteScript("setMarkers(" + JsonConvert.SerializeObject(markers) + ");");
        }

        /// <summary>
        /// A tapped marker (info is its location's Id): the preview panel shows the location's
        /// records, as the activity list shows them, and slides in; a tap on a record slides it
        /// out again, as the search panel leaves.
        /// </summary>
        private void ShowPreview(string info)
        {
            var location = _locations.FirstOrDefault(l => l.Id.ToString(CultureInfo.InvariantCulture) == info);
            if (location == null)
                return;
            ActivitiesLayout.Children.Clear();
            foreach (var activity in LocalDatabaseAccess.Instance.GetActivities(_consoleUser.ID, ActivityType.Location, null,
                location.TimeStampLocal, location.TimeStampLocal, false, null, false, 0, int.MaxValue))
            {
                var row = new EventContainerView(true, false) { BindingContext = activity, Visibilaty = true };
                row.Tapped += (sender, e) => previewPannel.TranslateTo(0, -350, 250, Easing.SinIn);
                ActivitiesLayout.Children.Add(row);
            }
            // Without records the panel stays out of sight: it would hold no record to tap it away.
            previewPannel.TranslateTo(0, ActivitiesLayout.Children.Count > 0 ? 0 : -350, 250, Easing.SinOut);
        }

        /// <summary>
        /// Recovers the map after the first appearance: once the map has loaded (or it was waited
        /// for MaxBusyWaits times) the markers are sent again and the shade lifts. Releases the
        /// mutex that its caller took.
        /// </summary>
        private void GetLastState()
        {
            try
            {
                if (!_mapLoaded && ++_busyWCount < MaxBusyWaits)
                {
                    Device.StartTimer(requeryTS, () =>
                    {
                        _mutex.WaitOne();
                        GetLastState();
                        return false;
                    });
                    return;
                }
                GetLocationData(!UseLiveData);
                mapShade.Opacity = 0;
                mapShade.InputTransparent = true;
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
    }
}
