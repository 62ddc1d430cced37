/*
 * Drives the options screen for choosing where media is stored, internally or externally, and how
 * much free space it may use. The page builds a SettingsViewModel from the global settings, binds
 * to it, and listens to its PropertyChanged events. InitMediaStorageView sets the storage labels
 * and the slider from the view model's state; it runs on the first appearance and again whenever
 * IsStorageMoving changes. Tap handlers and the slider handler write the user's choices back to
 * the view model, and a shared flag keeps slider updates made in code from being treated as user
 * input.
 */
using DataLayer.Models;
using System.ComponentModel;

using RenteRo.Resx;

using Xamarin.Forms;
using DataLayer.Services;

namespace RenteRo
{

    public partial class OptionsPage : ContentPage, System.IDisposable
    {

        #region --- Cashed Properties ---
        /// <summary>
        /// Set after the first OnAppearing so InitMediaStorageView runs there only once; later
        /// rebuilds come from IsStorageMoving changes.
        /// </summary>
        bool isInitialized = false;
        // Determine if Slider value was set from user action or appears as reaction of View Model's property event
        bool is_user_input = true;

        SettingsViewModel viewModel;
        #endregion


        #region --- Constructors and disposer ---
        public OptionsPage()
        {
            InitializeComponent();
            // The same view model instance serves as the binding source and as the object the
            // handlers below read and write.
            BindingContext = viewModel = new SettingsViewModel(LocalDatabaseAccess.GlobalSettings);

            viewModel.PropertyChanged += this.ViewModel_PropertyChanged;
        }

        public void Dispose()
        {
            // Detaching first stops the view model's event from calling back into this page after
            // disposal.
            viewModel.PropertyChanged -= this.ViewModel_PropertyChanged;

            viewModel.Dispose();
            NotificationPannel.Dispose();
        }
        #endregion


        #region  --- Life Cycle Methods ---
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isInitialized)
            {
                InitMediaStorageView();
                isInitialized = true;
            }

            // Unlike the storage view, the notification panel is refreshed on every appearance.
            NotificationPannel.Refresh();
        }
        #endregion


        #region  --- Initializations ---
        private void InitMediaStorageView()
        {
            // Clearing first lets this method run repeatedly without stacking duplicate tap
            // handlers on the marks.
            lblIntrnalMark.GestureRecognizers.Clear();
            lblExternalMark.GestureRecognizers.Clear();

            // With no selected path or a move in progress, everything is dimmed, the slider is
            // disabled and the marks get no recognizers, so taps do nothing.
            if (string.IsNullOrEmpty(viewModel.SelectedPath) || viewModel.IsStorageMoving) {
                lblIntrnal.Opacity = lblIntrnalMark.Opacity = lblIntrnalSpace.Opacity = 0.5;
                lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 0.5;
                sliderMaxSize.IsEnabled = false;
            }
            else if (!viewModel.HasExternalStorage) {
                lblIntrnal.Opacity = lblIntrnalMark.Opacity = lblIntrnalSpace.Opacity = 1;
                lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 0.5;
                sliderMaxSize.IsEnabled = true;
            }
            else {
                lblIntrnal.Opacity = lblIntrnalMark.Opacity = lblIntrnalSpace.Opacity = 1;
                lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 1;
                sliderMaxSize.IsEnabled = true;

                TapGestureRecognizer gestureRecognizer1 = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                gestureRecognizer1.Tapped += InternalLocation_Tapped;
                lblIntrnalMark.GestureRecognizers.Add(gestureRecognizer1);

                TapGestureRecognizer gestureRecognizer2 = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                gestureRecognizer2.Tapped += ExternalLocation_Tapped;
                lblExternalMark.GestureRecognizers.Add(gestureRecognizer2);
            }

            // When SelectedPath is null the ?. comparison yields null, which is not 0, so neither
            // mark changes.
            if (viewModel.SelectedPath?.CompareTo(viewModel.InternalPath) == 0)
            {
                lblIntrnalMark.Text = GrialShapesFont.OutlineCircles;
            }
            else if (viewModel.SelectedPath?.CompareTo(viewModel.ExternalPath) == 0)
            {
                lblExternalMark.Text = GrialShapesFont.OutlineCircles;
            }

            is_user_input = false; // Lock Event on value changing of Slider
            sliderMaxSize.Value = viewModel.MediaStorageMaxSizePercent;
            is_user_input = true;
        }
        #endregion


        #region --- Handlers  ---

        async void InternalLocation_Tapped(object sender, System.EventArgs e)
        {
            // Without external storage there is nothing to switch between.
            if (!viewModel.HasExternalStorage) return;

            lblExternalMark.Text = GrialShapesFont.OutlineCircle;
            lblIntrnalMark.Text = GrialShapesFont.OutlineCircles;
            // The view model is switched before asking, so SelectedPath already reflects the new
            // choice when it is compared below.
            viewModel.SetLocationOnExtStorage(false);
            
            // Prompts only when the choice differs from the stored MediaStoragePath; tapping the
            // current location just re-marks it.
            if (viewModel.SelectedPath.CompareTo(viewModel.Settings.MediaStoragePath) != 0)
            {
                var relocationConfirmed = await DisplayAlert(
                    AppResources._StringConfirmation,
                    AppResources._StringStorageRelocationConfirmation,
                    AppResources.StringYes.ToUpper(), AppResources._StringCancel.ToUpper()
                );

                if (!relocationConfirmed)
                {
                    // On cancel, both the view model and the glyphs go back to external.
                    viewModel.SetLocationOnExtStorage(true);
                    lblExternalMark.Text = GrialShapesFont.OutlineCircles;
                    lblIntrnalMark.Text = GrialShapesFont.OutlineCircle;
                }
                else {
                    viewModel.SaveSettings();
                }
            }
        }

        /// <summary>
        /// Mirror of InternalLocation_Tapped with internal and external swapped.
        /// </summary>
        async void ExternalLocation_Tapped(object sender, System.EventArgs e)
        {
            if (!viewModel.HasExternalStorage) return;

            lblExternalMark.Text = GrialShapesFont.OutlineCircles;
            lblIntrnalMark.Text = GrialShapesFont.OutlineCircle;
            viewModel.SetLocationOnExtStorage(true);

            if (viewModel.SelectedPath.CompareTo(viewModel.Settings.MediaStoragePath) != 0)
            {
                var relocationConfirmed = await DisplayAlert(
                    AppResources._StringConfirmation,
                    AppResources._StringStorageRelocationConfirmation,
                    AppResources.StringYes.ToUpper(), AppResources._StringCancel.ToUpper()
                );

                if (!relocationConfirmed)
                {
                    viewModel.SetLocationOnExtStorage(false);
                    lblExternalMark.Text = GrialShapesFont.OutlineCircle;
                    lblIntrnalMark.Text = GrialShapesFont.OutlineCircles;
                }
                else {
                    viewModel.SaveSettings();
                }
            }
        }

        private void AllowedSpace_Changed(object sender, ValueChangedEventArgs e)
        {
            // The flag is cleared while code sets the slider, so such updates are not written
            // back.
            if (!is_user_input) return;

            // The cast truncates, for example 40.7 becomes 40. The percent must be stored first
            // because the next line reads it back.
            viewModel.MediaStorageMaxSizePercent = (int)e.NewValue;
            // Example: 40 percent with FreeSpace 5000 gives 40 * 5000 / 100.0 = 2000.
            viewModel.SelectedMaxSize = (int)(viewModel.MediaStorageMaxSizePercent * viewModel.FreeSpace / 100.0);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the slider in step with the view model, and the flag stops
            // AllowedSpace_Changed from writing the value straight back.
            if (e.PropertyName == "MediaStorageMaxSizePercent") {
                is_user_input = false; // Lock Event on value changing of Slider
                sliderMaxSize.Value = viewModel.MediaStorageMaxSizePercent;
                is_user_input = true;
            }
            else if (e.PropertyName == "IsStorageMoving") {
                // A move starting or ending changes which controls are enabled, so the whole
                // storage view is rebuilt.
                InitMediaStorageView();
            }
        }

        private void ContentPage_Disappearing(object sender, System.EventArgs e)
        {
            // Saves whatever was changed on this page when it disappears.
            viewModel.SaveSettings();
        }

        #endregion
    }
}
