/*
 * Builds the options screen in code. Pickers, switches and labels are bound by name to the page's
 * BindingContext, with the names taken from SettingsViewModel through nameof. The created controls
 * are stacked in one scrollable column. Labels, the slider and the notification view are stored in
 * fields, so other members of the class can reach them.
 */
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Options page: sync, polling, logging and storage settings.
    /// </summary>
    public partial class OptionsPage : ContentPage
    {
        /// <summary>
        /// Replaces Content on each call, so any controls built by an earlier call are dropped from
        /// the page.
        /// </summary>
        private void BuildLayout()
        {
            var syncIntervalPicker = new Picker();
            // Each picker binds its item list one way and its selected index two way. A user's
            // choice therefore writes an index, not the item, back to the view model.
            syncIntervalPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.SyncIntervals));
            syncIntervalPicker.SetBinding(Picker.SelectedIndexProperty, nameof(SettingsViewModel.SelectedSyncIntervalIndex), BindingMode.TwoWay);

            var syncDepthSwitch = new Switch();
            // The switches use string paths into a nested Settings object, which nameof cannot
            // check. Renaming a property there breaks the binding without a compile error.
            syncDepthSwitch.SetBinding(Switch.IsToggledProperty, "Settings.SyncDepthUnlocked", BindingMode.TwoWay);

            var pollingPeriodPicker = new Picker();
            pollingPeriodPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.PollingPeriods));
            pollingPeriodPicker.SetBinding(Picker.SelectedIndexProperty, nameof(SettingsViewModel.SelectedPollingPeriodIndex), BindingMode.TwoWay);

            var wifiOnlySwitch = new Switch();
            wifiOnlySwitch.SetBinding(Switch.IsToggledProperty, "Settings.WiFiOnly", BindingMode.TwoWay);

            var newRecordsSwitch = new Switch();
            newRecordsSwitch.SetBinding(Switch.IsToggledProperty, "Settings.ShowNewRecordsNotification", BindingMode.TwoWay);

            var loggingLevelPicker = new Picker();
            loggingLevelPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.LoggingLevels));
            loggingLevelPicker.SetBinding(Picker.SelectedIndexProperty, nameof(SettingsViewModel.SelectedLoggingLevelIndex), BindingMode.TwoWay);

            var storagePeriodPicker = new Picker();
            storagePeriodPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.StoragePeriods));
            storagePeriodPicker.SetBinding(Picker.SelectedIndexProperty, nameof(SettingsViewModel.SelectedStoragePeriodIndex), BindingMode.TwoWay);

            // These labels get no binding or text here; only the space labels are bound.
            lblIntrnal = new Label();
            lblIntrnalSpace = new Label();
            lblIntrnalSpace.SetBinding(Label.TextProperty, nameof(SettingsViewModel.FreeSpaceInt));
            lblIntrnalMark = new Label();

            lblExternal = new Label();
            lblExternalSpace = new Label();
            lblExternalSpace.SetBinding(Label.TextProperty, nameof(SettingsViewModel.FreeSpaceExt));
            lblExternalMark = new Label();

            // The arguments are minimum 0, maximum 100 and starting value 0.
            sliderMaxSize = new Slider(0, 100, 0);
            // As in the XAML, the slider shows the percent of the free space, 0 to 100, and a
            // drag computes SelectedMaxSize from it in AllowedSpace_Changed.
            sliderMaxSize.SetBinding(Slider.ValueProperty, nameof(SettingsViewModel.MediaStorageMaxSizePercent), BindingMode.TwoWay);
            // The handler is attached after SetBinding, so a value the binding pushes during that
            // call does not reach it. Later changes, from a drag or from the view model, do reach
            // it.
            sliderMaxSize.ValueChanged += AllowedSpace_Changed;

            NotificationPannel = new BriefNotificationView();

            // The order of Children is the on-screen order from top to bottom.
            var layout = new StackLayout
            {
                Children =
                {
                    syncIntervalPicker,
                    syncDepthSwitch,
                    pollingPeriodPicker,
                    wifiOnlySwitch,
                    newRecordsSwitch,
                    loggingLevelPicker,
                    storagePeriodPicker,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { lblIntrnal, lblIntrnalSpace, lblIntrnalMark }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { lblExternal, lblExternalSpace, lblExternalMark }
                    },
                    sliderMaxSize,
                    NotificationPannel
                }
            };

            // The ScrollView lets the column scroll when it is taller than the screen.
            Content = new ScrollView { Content = layout };
        }
    }
}
