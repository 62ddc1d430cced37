/*
 * Collects a device name for an installation flow, stores it in the shared InstallationState and
 * passes that same object to the next modal page. When no name is stored yet, the entry is
 * prefilled from a platform Bluetooth service. The Next button follows whether the entry holds
 * text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceNamePage : ContentPage
    {
        private InstallationState instState;

        public DeviceNamePage(InstallationState inst_state)
        {
            instState = inst_state;

            InitializeComponent();
        }
        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(device.Text))
            {
                btnNext.IsEnabled = false;
            }
            else
                btnNext.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Prefill only when no name is stored yet, and leave the entry as it is if reading
                // the name throws.
                if ( string.IsNullOrEmpty(instState.DeviceName) )
                {
                     device.Text = DependencyService.Get<IBluetoothInfo>().GetDeviceName();                 
                }
            }
            catch (Exception )
            { }


        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The name is saved before navigating so the next page reads it from the shared
                // state.
                instState.DeviceName = device.Text;


                await Navigation.PushModalAsync(new InstFinishPage(instState));
            }
            catch (Exception )
            { }

        }
    }
}
