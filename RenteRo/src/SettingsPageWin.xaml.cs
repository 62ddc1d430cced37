/*
 * Shows device settings bound to a SettingsWinViewModel, refreshes the notification panel on each
 * appearance, and saves through the view model's command on disappearing; Dispose releases the
 * panel.
 */
using DataLayer;
using DataLayer.Models;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPageWin : ContentPage, IDisposable
	{
		#region Fields

		SettingsWinViewModel viewModel;

		#endregion

		#region Ctor

		public SettingsPageWin(DeviceObject device)
		{
			InitializeComponent();

			// The view model is also stored in the field so the disappearing handler can reach its
			// save command.
			BindingContext = viewModel = new SettingsWinViewModel(device);

		}
        #endregion

        #region Methods

        public void Dispose()
        {
			NotificationPannel.Dispose();
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			this.NotificationPannel.Refresh();
		}
        #endregion Methods

        #region EventHandlers

        private void ContentPage_Disappearing(object sender, EventArgs e)
		{
			// The command gets no parameter.
			viewModel.SaveChangesCmd.Execute(null);
		}
        #endregion EventHandlers

    }
}
