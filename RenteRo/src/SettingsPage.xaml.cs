/*
 * Lets the user pick a media storage location (internal or external) and a maximum size given as a
 * percentage of free space, through a SettingsViewModel. With an installation state, Next writes
 * the choice into that state's settings, copies them into the global settings, saves them and
 * pushes the licenses page. Without one, the page edits the global settings, saves through the
 * view model, closes itself and raises ConfigurationDone. InitSettings runs once, on first
 * appearance, and a flag keeps slider changes made by code from flowing back into the view model.
 */
namespace RenteRo
{
	using System;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using DataLayer.Models;
	using DataLayer.Services;

	public partial class InstallSettingsPage : ContentPage
	{
		public event EventHandler ConfigurationDone;

		bool isInitialized;
		/// <summary>
		/// False only while code sets the slider, so Slider_ValueChanged ignores those changes.
		/// </summary>
		bool is_user_input;
		/// <summary>
		/// Blocks a second Next tap while a save or navigation is still being awaited.
		/// </summary>
		bool isBuisy;
		readonly InstallationState instState;
		readonly SettingsViewModel viewModel;

		public InstallSettingsPage(InstallationState inst_state)
		{
			is_user_input = true;

			instState = inst_state;
			 InitializeComponent();
			if (instState != null) {
				 BindingContext = viewModel = new SettingsViewModel (instState.Settings);
			} else {
				 BindingContext = viewModel = new SettingsViewModel (LocalDatabaseAccess.GlobalSettings);
			}
			 viewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!isInitialized) {
				 InitSettings ();
			}
		}

		async void OnCloseButtonClicked(object sender, EventArgs args)
		{
			// The pop is animated only during installation.
			await Navigation.PopModalAsync(instState != null);
		}

		protected override bool OnBackButtonPressed()
		{
			// Without an installation state, the hardware back button is swallowed, so the page
			// closes only through its own buttons.
			if (instState == null)
				return true;
			return base.OnBackButtonPressed();
		}

		async void btnNext_Clicked(object sender, EventArgs e)
		{
			if (isBuisy)
				return;
			isBuisy = true;
			
			if (instState == null)
			{
				viewModel.SaveSettings();
				await Navigation.PopModalAsync(false);
				ConfigurationDone?.Invoke(this, new EventArgs());
			}
			else
			{
				instState.Settings.MediaStoragePath = viewModel.SelectedPath;
				instState.Settings.MediaStorageMaxSize = viewModel.SelectedMaxSize;
				// The global settings take the installation choice before they are saved.
				LocalDatabaseAccess.GlobalSettings.CopySettings (instState.Settings);
				LocalDatabaseAccess.Instance.SaveGlobalSettings ();
				await Navigation.PushModalAsync(new InstallUserLicensesPage(instState));
			}
			isBuisy = false;
		}

		void InitSettings()
		{
			// Clears old recognizers so only the ones added below stay active.
			lblIntrnalMark.GestureRecognizers.Clear();
			lblExternalMark.GestureRecognizers.Clear();

			// With no selected path, both locations are dimmed and the slider is disabled; with
			// only internal storage, just the external row is dimmed.
			if (string.IsNullOrEmpty (viewModel.SelectedPath)) 
			{
				lblIntrnal.Opacity = lblIntrnalMark.Opacity = lblIntrnalSpace.Opacity = 0.5;
				lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 0.5;
				sliderMaxSize.IsEnabled = false;
			} 
			else if (!viewModel.HasExternalStorage) 
			{
				lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 0.5;
				sliderMaxSize.IsEnabled = true;
			}
			else
			{
				lblIntrnal.Opacity = lblIntrnalMark.Opacity = lblIntrnalSpace.Opacity = 1;
				lblExternal.Opacity = lblExternalMark.Opacity = lblExternalSpace.Opacity = 1;
				sliderMaxSize.IsEnabled = true;

				// === Configure GestureRecognizer
				var gestureRecognizer = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// Tap marks are wired only when external storage exists, and the handlers check
				// this again.
				gestureRecognizer.Tapped += InternalLocation_Tapped;
				lblIntrnalMark.GestureRecognizers.Add(gestureRecognizer);
				gestureRecognizer = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				gestureRecognizer.Tapped += ExternalLocation_Tapped;
				lblExternalMark.GestureRecognizers.Add(gestureRecognizer);
			}

			// Runs even when SelectedPath is empty or null; neither marks a location.
			if (viewModel.SelectedPath?.CompareTo (viewModel.InternalPath) == 0) 
			{
				lblIntrnalMark.Text = GrialShapesFont.OutlineCircles;
			} 
			else if (viewModel.SelectedPath?.CompareTo (viewModel.ExternalPath) == 0)
			{
				lblExternalMark.Text = GrialShapesFont.OutlineCircles;
			}

			// Turns the flag off while the slider is set from code, so the value is not written
			// back.
			is_user_input = false;
			sliderMaxSize.Value = viewModel.MediaStorageMaxSizePercent;
			is_user_input = true;

			isInitialized = true;
		}

		void InternalLocation_Tapped(object sender, EventArgs e)
		{
			if (!viewModel.HasExternalStorage)
				return;
			lblExternalMark.Text = GrialShapesFont.OutlineCircle;
			lblIntrnalMark.Text = GrialShapesFont.OutlineCircles;
			viewModel.SetLocationOnExtStorage (false);
		}

		void ExternalLocation_Tapped(object sender, EventArgs e)
		{
			if (!viewModel.HasExternalStorage)
				return;
			lblExternalMark.Text = GrialShapesFont.OutlineCircles;
			lblIntrnalMark.Text = GrialShapesFont.OutlineCircle;
			viewModel.SetLocationOnExtStorage (true);
		}

		void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			if (!is_user_input)
				return;

			viewModel.MediaStorageMaxSizePercent = (int) e.NewValue;
			// The size is the chosen percentage of free space; for example, 25 percent of 8000
			// gives 25 * 8000 / 100 = 2000, truncated to an int.
			viewModel.SelectedMaxSize = (int) (viewModel.MediaStorageMaxSizePercent * viewModel.FreeSpace / 100d);
		}

		void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Keeps the slider in step when the view model changes the percentage itself, without
			// echoing the value back.
			if (e.PropertyName == "MediaStorageMaxSizePercent") {
				is_user_input = false;
				sliderMaxSize.Value = viewModel.MediaStorageMaxSizePercent;
				is_user_input = true;
			}
		}
	}
}
