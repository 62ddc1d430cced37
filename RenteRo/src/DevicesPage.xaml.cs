/*
 * Shows a device list backed by a DevicesViewModel set as the binding context, and listens to that
 * view model's property changes to add or remove two secondary toolbar items. Each item flips a
 * global setting that hides archive or inactive devices, saves the settings and reloads the list.
 * On each appearance the view model is subscribed to updates; devices load fully on the first
 * showing only, and later showings just read counters. On disappearing the view model is
 * unsubscribed. Tapping a device that is not being removed opens its activities dashboard, and
 * Dispose releases the notification panel and the view model.
 */
using System;
using System.ComponentModel;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;

namespace RenteRo
{
	public partial class DevicesPage: ContentPage, IDisposable
	{
		/// <summary>
		/// Set after the first OnAppearing, so the full device load runs once and later returns
		/// only refresh counters.
		/// </summary>
		private bool isInitialized = false;

        DevicesViewModel viewModel;

        private ToolbarItem toggleDeviceVisibility;
        private ToolbarItem toggleInactiveDeviceVisibility;

        public DevicesPage()
		{
            // Any exception from InitializeComponent is caught and ignored, so construction still
            // goes on to build the toolbar items and the view model.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }

            // The items are built here but not added; ViewModel_PropertyChanged adds them once the
            // view model reports archive or inactive devices. Each label offers the opposite of
            // the current setting: with HideArchiveDevices false, the text is the hide command.
            toggleDeviceVisibility = new ToolbarItem((!LocalDatabaseAccess.GlobalSettings.HideArchiveDevices) ? RenteRo.Resx.AppResources._CmdHideArchiveDevices : RenteRo.Resx.AppResources._CmdShowArchiveDevices, null, OnDeviceVisibilityClick, ToolbarItemOrder.Secondary);
            toggleInactiveDeviceVisibility = new ToolbarItem((!LocalDatabaseAccess.GlobalSettings.HideInactiveDevices) ? RenteRo.Resx.AppResources._CmdHideInactiveDevices : RenteRo.Resx.AppResources._CmdShowInactiveDevices, null, OnInactiveDeviceVisibilityClick, ToolbarItemOrder.Secondary);

            BindingContext = viewModel = new DevicesViewModel();
            // Attached after BindingContext is set and detached in Dispose before the view model
            // is disposed.
            this.viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public  void Dispose()
        {
            this.NotificationPannel.Dispose();

            this.viewModel.PropertyChanged -= ViewModel_PropertyChanged;

            this.viewModel.Dispose();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with Unsubscribe2Updates in OnDisappearing, so the subscription follows the
            // page's visibility.
            this.viewModel.Subscribe2Updates();

            if (!isInitialized)
            {
                this.viewModel.LoadDevicesCommand.Execute(null);
                isInitialized = true;
            }
            else
            {
                this.viewModel.ReadCountersCommand.Execute(null);
            }

            this.NotificationPannel.Refresh();
        }

        protected override void OnDisappearing()
        {
            this.viewModel.Unsubscribe2Updates();

            base.OnDisappearing();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DevicesViewModel.HasArchiveDevices))
            {
                if (this.viewModel.HasArchiveDevices)
                {
                    // The Contains check keeps a repeated true notification from adding the same
                    // item twice.
                    if (!this.ToolbarItems.Contains(this.toggleDeviceVisibility))
                        this.ToolbarItems.Add(this.toggleDeviceVisibility);
                }
                else
                {
                    this.ToolbarItems.Remove(this.toggleDeviceVisibility);
                }
            }
            else if (e.PropertyName == nameof(DevicesViewModel.HasInactiveDevices))
            {
                if (this.viewModel.HasInactiveDevices)
                {
                    if (!this.ToolbarItems.Contains(this.toggleInactiveDeviceVisibility))
                        this.ToolbarItems.Add(this.toggleInactiveDeviceVisibility);
                }
                else
                {
                    this.ToolbarItems.Remove(this.toggleInactiveDeviceVisibility);
                }
            }
        }

        private void OnDeviceVisibilityClick()
        {
            // For example, false becomes true, the setting is saved, the label switches to the
            // show command, and the list is loaded again.
            LocalDatabaseAccess.GlobalSettings.HideArchiveDevices = !LocalDatabaseAccess.GlobalSettings.HideArchiveDevices;

            LocalDatabaseAccess.Instance.SaveGlobalSettings();

            this.toggleDeviceVisibility.Text = (!LocalDatabaseAccess.GlobalSettings.HideArchiveDevices) ? RenteRo.Resx.AppResources._CmdHideArchiveDevices : RenteRo.Resx.AppResources._CmdShowArchiveDevices;

            this.viewModel.LoadDevicesCommand.Execute(null);
        }

        private void OnInactiveDeviceVisibilityClick()
        {
            // Same toggle, save, relabel and reload sequence as the archive toggle, applied to
            // inactive devices.
            LocalDatabaseAccess.GlobalSettings.HideInactiveDevices = !LocalDatabaseAccess.GlobalSettings.HideInactiveDevices;

            LocalDatabaseAccess.Instance.SaveGlobalSettings();

            this.toggleInactiveDeviceVisibility.Text = (!LocalDatabaseAccess.GlobalSettings.HideInactiveDevices) ? RenteRo.Resx.AppResources._CmdHideInactiveDevices : RenteRo.Resx.AppResources._CmdShowInactiveDevices;

            this.viewModel.LoadDevicesCommand.Execute(null);
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            DeviceObject device = e.Item as DeviceObject;

            // Taps on items that are not DeviceObject, or on devices flagged IsRemoving, are
            // ignored.
            if(device != null && !device.IsRemoving)
            {
                await Navigation.PushAsync(new ActivitiesDashboardPage(device));
            }
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null)
            {
                // Selection is cleared at once so no row stays selected; navigation happens in
                // OnItemTapped instead.
                listView.SelectedItem = null;
            }
        }

        void ViewLicenses_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PushAsync(new UserLicensesPage());
        }

        void BuyLicense_Clicked(object sender, EventArgs e)
        {
            // The prices address opens modally in a WebViewPage with an empty title.
            this.Navigation.PushModalAsync(new WebViewPage(Resx.AppResources._urlPrices, false) { Title = "" });
        }
    }
}
