/*
 * Shows the activities of one type for a device and switches the page toolbar between a general
 * set (favorites toggle and filter) and a set of per-item command buttons, depending on whether
 * items are selected in an EventsListView found inside the page content. Selection events from
 * that list and command notifications from the events view model drive the toolbar rebuilds and
 * open a map page. The page owns its ActivityFilterParameters instance, disposing each one before
 * a replacement is assigned to the view model. A second view model holds a one-month calendar
 * range that the month buttons and a date picker move, with a flag that swallows the property
 * change their own updates cause. Dispose restores the general toolbar and removes the list and
 * view model subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using RenteRo;
using DataLayer.Models;
using DataLayer;
using DataLayer.Helpers;
using Serilog;
using RenteRo.Helpers;
using RenteRo.Resx;
using System.ComponentModel;

namespace RenteRo
{
    public partial class ToolbarPage : ContentPage, IDisposable
    {
        /// <summary>
        /// The first EventsListView found depth-first in the page content; it stays null when the
        /// content holds none or when construction fails early.
        /// </summary>
        EventsListView _innerListView;
        EventItemsViewModel viewModel;
        /// <summary>
        /// Shared by reference with viewModel.SearchParams; replaced in OnFilterPageReady and
        /// ResetFilter, and disposed there and in Dispose.
        /// </summary>
        ActivityFilterParameters filterParams;

        CalendarItemsViewModel calendarViewModel;
        /// <summary>
        /// Makes OnAppearing set the binding contexts only on the first appearance.
        /// </summary>
        Boolean isInitialized;

        readonly Xamarin.Forms.Color defaultNavigationColor = ResourceHelper.getNamedColorResource("HWColor", Xamarin.Forms.Color.Default);
        readonly Xamarin.Forms.Color specificNavigationColor = Xamarin.Forms.Color.LightBlue;
        string _title = string.Empty;

        ToolbarItem _updateButton;
        ToolbarItem _favoritesButton;
        ToolbarItem _filterButton;

        bool _favorites_processing = false;

        /// <summary>
        /// True while the favorites and filter buttons are shown, false while item commands are
        /// shown; the back button and view-option changes check it.
        /// </summary>
        bool _is_general_toolbar = true;
        /// <summary>
        /// Built once from viewModel.ItemCommands; AdjustSpecificToolbarButtons shows only those
        /// whose command can currently execute.
        /// </summary>
        List<ToolbarItem> _itemMenuButtons = new List<ToolbarItem>();

        /// <summary>
        /// Stops a second map page from being pushed while an earlier push is still awaited.
        /// </summary>
        bool _is_openning_map = false;

        /// <summary>
        /// When false, the next "Date" change seen by dtPicker_PropertyChanged is ignored once and
        /// the flag is set back to true.
        /// </summary>
        private Boolean _isMamualUpdate = true;

        /// <summary>
        /// Resolved from DependencyService on every access, not cached.
        /// </summary>
        protected Serilog.ILogger Logger { get { return DependencyService.Get<ILogProvider>().GetLogger(0); } }

        public ToolbarPage(DeviceObject device, ActivityType type)
        {
            // Any exception here ends construction before the title, view models and toolbars are
            // set up.
            try
            {
                InitializeComponent();

                if (this.Content is IViewContainer<View> rootwrapper)
                {
                    _innerListView = FindInnerListView(rootwrapper);
                }
                if (_innerListView != null)
                {
                    _innerListView.SelectionChanged += new EventHandler<IEnumerable<ItemBaseObject>>(InnerList_SelectionChanged);
                    _innerListView.SelectionCleared += new EventHandler(InnerList_SelectionCleared);
                }
            }
            catch (Exception)
            {
                return;
            }

            // _title is kept so SetUpNavigationHeaderColor can restore the title after blanking it
            // for the item toolbar.
            Title = _title = EventType2TextConverter.ActivityType2PluralText(type);

            viewModel = new EventItemsViewModel(device, (filterParams = ActivityFilterParameters.CreateFilterParameters(type, device.Id)));
            viewModel.CommandExecuted += ViewModel_CommandExecuted;

            // On the 17th of a month this gives a range from the 1st of that month up to the 1st
            // of the next.
            DateTime currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            calendarViewModel = new CalendarItemsViewModel(device, new DateRangeSearch(currentDate, currentDate.AddMonths(1)));

            // InitSpecificToolbarButtons reads viewModel.ItemCommands, so it must run after
            // viewModel is created; only the general buttons are added to the visible toolbar
            // here.
            InitGeneralToolbar();
            InitSpecificToolbarButtons();
        }

        private void ViewModel_CommandExecuted(object sender, string cmdName)
        {
            // Command names are matched against literal strings and any other name is ignored;
            // toggle_favorite rebuilds the item toolbar so the favorite icon and text follow the
            // new bookmark state.
            if (cmdName.Equals("toggle_favorite"))
            {
                AdjustSpecificToolbarButtons();
            }
            else if (cmdName.Equals("open_map"))
            {
                // Only the first selected item is passed; with no selection this is null, which
                // ViewModel_MapRequested ignores.
                ViewModel_MapRequested(sender, viewModel.SelectedItems.FirstOrDefault());
            }
        }
        
        /// <summary>
        /// Searches children in order and descends into nested containers, returning the first
        /// EventsListView it meets or null when the tree holds none.
        /// </summary>
        EventsListView FindInnerListView(IViewContainer<View> parent)
        {
            foreach (var child in parent.Children)
            {
                if (child is EventsListView inner)
                    return inner;
                else if (child is IViewContainer<View> branch)
                {
                    var sublist = FindInnerListView(branch);
                    if (sublist != null)
                        return sublist;
                }
            }

            return null;
        }

        private void InnerList_SelectionCleared(object sender, EventArgs e)
        {
            SetUpGeneralToolbar();
        }

        private void InnerList_SelectionChanged(object sender, IEnumerable<ItemBaseObject> e)
        {
            SetUpSpecificToolbar();
            AdjustSpecificToolbarButtons();
        }

        /// <summary>
        /// Restores the general toolbar and default bar colour before releasing; removal with new
        /// delegate instances works because delegates with the same target and method compare
        /// equal.
        /// </summary>
        public void Dispose()
        {
            SetUpGeneralToolbar();
            NotificationPannel.Dispose();

            viewModel.CommandExecuted -= ViewModel_CommandExecuted;
            filterParams.Dispose();

            if (_innerListView != null)
            {
                _innerListView.SelectionChanged -= new EventHandler<IEnumerable<ItemBaseObject>>(InnerList_SelectionChanged);
                _innerListView.SelectionCleared -= new EventHandler(InnerList_SelectionCleared);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Bindings are set only once; later appearances do nothing beyond the base call.
            if (isInitialized)
                return;

            NotificationPannel.Refresh();
            _innerListView.BindingContext = viewModel;
            CalendarView.BindingContext = calendarViewModel;
            viewOptions.BindingContext = calendarViewModel.SearchParams;

            isInitialized = true;
        }

        protected override void OnDisappearing()
        {
            //  telling player to perform internal cleanup
            MessagingCenter.Send<string>("activities page", AppResources._constPlaybackPaused);
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // While item commands are shown, Back clears the selection instead of leaving the
            // page, and returning true marks the press as handled.
            if (!_is_general_toolbar)
            {
                _innerListView?.ClearSelection();
                return true;
            }
            return base.OnBackButtonPressed();
        }


        async void OnActivityFilter_Clicked(object sender, EventArgs e)
        {
            // The filter page edits a copy made with the same type and device and filled by
            // MakeCopy, so the current filter is untouched until InformationReady reports a
            // result.
            var filterParamsCopy = ActivityFilterParameters.CreateFilterParameters(filterParams.ActType, filterParams.DeviceId);
            filterParamsCopy.MakeCopy(filterParams); 

            var generalFilterPage = new GeneralFilterPage(filterParamsCopy);
            generalFilterPage.InformationReady += OnFilterPageReady;
            await Navigation.PushModalAsync(generalFilterPage);
        }

        void OnFilterPageReady(object sender, ActivityFilterParameters filter)
        {
            // An emptied copy is disposed and clears the current filter. An applied one replaces
            // the current filter, which is disposed first.
            if (!filter.IsApplied)
            {
                filter.Dispose();
                ResetFilter();
            }
            else
            {
                // The old instance is disposed before the new one becomes shared with the view
                // model.
                filterParams.Dispose();
                viewModel.SearchParams = filterParams = filter;

                FilterDesc.Text = filterParams.Description;
                // A TranslationY of 0 shows the filter panel; ResetFilter hides it again by moving
                // it to -30.
                FilterPannel.TranslationY = 0d;

                _innerListView?.RequestRefresh();
            }
        }



        async void CancelFilter_Tapped(object sender, EventArgs e)
        {
            // The close button dims to half opacity and fades back to full over 250 ms with
            // CubicIn before the reset runs.
            FilterCloseBtn.Opacity = 0.5;
            await FilterCloseBtn.FadeToExtended(1, 250, Easing.CubicIn);
            ResetFilter();
        }

        void ResetFilter()
        {
            FilterPannel.TranslationY = -30d;
            FilterDesc.Text = string.Empty;

            // The fresh parameters keep only FavoritesOnly from the old filter, so clearing a
            // filter does not undo the favorites toggle.
            var resetFilter = ActivityFilterParameters.CreateFilterParameters(filterParams.ActType, filterParams.DeviceId);
            resetFilter.FavoritesOnly = filterParams.FavoritesOnly;

            filterParams.Dispose();
            viewModel.SearchParams = filterParams = resetFilter;

            _innerListView?.RequestRefresh();
        }


        void OnRefreshToolItem_Clicked(object sender, EventArgs e)
        {
            _innerListView?.RequestRefresh();
        }



        void SetUpNavigationHeaderColor(Xamarin.Forms.Color color, bool hasBackButton)
        {
            // Hiding the back button also blanks the title, so the item toolbar shows no title.
            SetValue(NavigationPage.HasBackButtonProperty, hasBackButton);
            SetValue(Page.TitleProperty, hasBackButton ? _title : string.Empty);

            // The bar colour changes only when the main page is a RootPage whose Detail is a
            // NavigationPage; otherwise only the back button and title change.
            if (Xamarin.Forms.Application.Current.MainPage is RootPage rootPage &&
                rootPage.Detail is NavigationPage navigation)
                navigation.BarBackgroundColor = color;
        }

        void InitGeneralToolbar()
        {
            // Both general buttons are created once and re-added by SetUpGeneralToolbar each time
            // it rebuilds the toolbar.
            _favoritesButton = new ToolbarItem
            {
                Icon = (OnPlatform<FileImageSource>)Resources["iconNoFavor"],
                Text = AppResources._StringShowFavoritesOnly,
                Order = ToolbarItemOrder.Primary
            };
            _favoritesButton.Clicked += _favoritesButton_Clicked;
            ToolbarItems.Add(_favoritesButton);

            _filterButton = new ToolbarItem
            {
                Icon = (OnPlatform<FileImageSource>)Resources["iconFilter"],
                Text = AppResources._StringSearch,
                Order = ToolbarItemOrder.Primary
            };
            _filterButton.Clicked += OnActivityFilter_Clicked;
            ToolbarItems.Add(_filterButton);
        }

        void _favoritesButton_Clicked(object sender, EventArgs e)
        {
            if (_favorites_processing)
                return;
            _favorites_processing = true;
            // FavoritesOnly is flipped on the shared filter instance, so the view model sees it
            // without reassigning SearchParams before the refresh.
            filterParams.FavoritesOnly = !filterParams.FavoritesOnly;
            _favoritesButton.Icon =
                filterParams.FavoritesOnly ? (OnPlatform<FileImageSource>)Resources["iconFavor"] : (OnPlatform<FileImageSource>)Resources["iconNoFavor"];
            _favoritesButton.Text = filterParams.FavoritesOnly ? AppResources._StringShowAll : AppResources._StringShowFavoritesOnly;
            _innerListView?.RequestRefresh();
            _favorites_processing = false;
        }

        void SetUpGeneralToolbar()
        {
            // Both toolbar sets share ToolbarItems, so it is emptied before the general buttons
            // are added back.
            ToolbarItems.Clear();
            SetUpNavigationHeaderColor(defaultNavigationColor, true);

            ToolbarItems.Add(_favoritesButton);
            ToolbarItems.Add(_filterButton);
            _is_general_toolbar = true;
        }

        void InitSpecificToolbarButtons()
        {
            foreach (ItemCommand command in viewModel.ItemCommands)
            {
                // Each command's StringID must name a ToolbarItem in the page Resources;
                // AutomationId keeps that ID so AdjustSpecificToolbarButtons can find the favorite
                // button.
                var button = (ToolbarItem)Resources[command.StringID];
                button.Command = command;
                button.AutomationId = command.StringID;
                _itemMenuButtons.Add(button);
            }
        }

        void SetUpSpecificToolbar()
        {
            // The title and back button are hidden before the item buttons are rebuilt and the
            // flag is cleared.
            SetUpNavigationHeaderColor(specificNavigationColor, false);
            AdjustSpecificToolbarButtons();
            _is_general_toolbar = false;
        }

        void AdjustSpecificToolbarButtons()
        {
            ToolbarItems.Clear();
            // With nothing selected the toolbar is left empty.
            if (viewModel.IsSelectionEmpty)
                return;

            // Only the first selected item decides the favorite button's icon and text.
            var selectedEnumerator = viewModel.SelectedItems.GetEnumerator();
            selectedEnumerator.MoveNext();
            ActivityObject selected_activity = selectedEnumerator.Current;
            foreach (ToolbarItem menuItem in _itemMenuButtons)
            {
                // Each button is shown only when its command's CanExecute(null) returns true, in
                // the order of viewModel.ItemCommands.
                if (menuItem.Command.CanExecute(null))
                {
                    ToolbarItems.Add(menuItem);
                    menuItem.IsEnabled = true;

                    if (menuItem.AutomationId == "toggle_favorite")
                    {
                        // A null first item counts as not bookmarked.
                        menuItem.Icon = (selected_activity?.IsBookmark ?? false) ? 
                            (OnPlatform<FileImageSource>)Resources["iconFavor"] : 
                            (OnPlatform<FileImageSource>)Resources["iconNoFavor"];
                        menuItem.Text = (selected_activity?.IsBookmark ?? false) ? 
                            AppResources._StringRemoveFromFavorites : AppResources._StringAddToFavorites;
                    }
                }
            }
        }

        async void ViewModel_MapRequested(object sender, ActivityObject act)
        {
            if (act == null)
                return;

            if (_is_openning_map)
                return;
            _is_openning_map = true;

            try
            {
                // Exceptions from the push are logged, and the finally block clears the flag so
                // later map requests can still open the page.
                await Navigation.PushAsync(new OSMLocationViewPage(act, ""));
            }
            catch (Exception exp)
            {
                Logger.Error(exp, "unexpected exception in {0}", nameof(ViewModel_MapRequested));
            }
            finally
            {
                _is_openning_map = false;
            }
        }

        void dtPicker_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only "Date" changes are handled, and only once the calendar view model exposes its
            // load command.
            if (e.PropertyName == "Date" && calendarViewModel.LoadMoreItemsCommand != null)
            {
                // avoid recursion by enclosure
                if (!_isMamualUpdate)
                {
                    // This change came from the code's own date update, so it is swallowed and the
                    // flag is re-armed.
                    _isMamualUpdate = true;
                    return;
                }

                // Picking the 17th moves LowerDate back to the 1st; the flag is cleared first so
                // the Date change this causes is skipped.
                if (calendarViewModel.SearchParams.LowerDate.Day > 1)
                {
                    _isMamualUpdate = false;
                    calendarViewModel.SearchParams.LowerDate = new DateTime(calendarViewModel.SearchParams.LowerDate.Year, calendarViewModel.SearchParams.LowerDate.Month, 1);
                }

                // Even when the day was already 1, the range is reset to exactly one month before
                // the load runs.
                calendarViewModel.SearchParams.UpperDate = calendarViewModel.SearchParams.LowerDate.AddMonths(1);
                calendarViewModel.LoadMoreItemsCommand.Execute(calendarViewModel.SearchParams);
            }
        }

        void PrevDateButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Clearing the flag makes the next Date change be ignored, so the picker does not
            // recompute the range set here.
            _isMamualUpdate = false;

            calendarViewModel.SearchParams.UpperDate = calendarViewModel.SearchParams.LowerDate;
            // A range from the 1st of month M to the 1st of M+1 becomes M-1 to M.
            calendarViewModel.SearchParams.LowerDate = calendarViewModel.SearchParams.LowerDate.AddMonths(-1);
            calendarViewModel.LoadMoreItemsCommand.Execute(calendarViewModel.SearchParams);
        }

        void NextDateButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _isMamualUpdate = false;

            // A range from the 1st of month M to the 1st of M+1 becomes M+1 to M+2.
            calendarViewModel.SearchParams.LowerDate = calendarViewModel.SearchParams.UpperDate;
            calendarViewModel.SearchParams.UpperDate = calendarViewModel.SearchParams.UpperDate.AddMonths(1);
            calendarViewModel.LoadMoreItemsCommand.Execute(calendarViewModel.SearchParams);
        }

        void OptionSelector_OptionChanged(System.Object sender, System.EventArgs e)
        {
            // An index of -1 means no option is selected, and the views are left as they are.
            if (ViewOptions.SelectedIndx == -1)
                return;

            // Index 0 shows the events list; any higher index shows the calendar and month picker
            // instead.
            CalendarView.IsVisible = MonthPicker.IsVisible = ViewOptions.SelectedIndx > 0;
            EventsView.IsVisible = ViewOptions.SelectedIndx == 0;

            // The selection is cleared first, so the item toolbar does not stay up over the other
            // view.
            if (!_is_general_toolbar)
                _innerListView.ClearSelection();

            if (ViewOptions.SelectedIndx > 0)
            {
                // The calendar views use no toolbar buttons, so the toolbar is emptied instead of
                // rebuilt.
                ToolbarItems.Clear();
                return;
            }

            SetUpGeneralToolbar();
        }
    }
}
