/*
 * Shows a modal page that keeps the installation state given at construction; its login handler
 * swaps the logo for a spinner for five seconds, then opens the finish page with that same state.
 */
using System;
using System.Threading.Tasks;
using DataLayerPCL;
using Serilog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DataLayerPCL.WareHouseHttpServiceClient;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailAprovePage : ContentPage
    {
        private InstallationState instState;

        public EmailAprovePage(InstallationState inst_state)
        {
            instState = inst_state;
            InitializeComponent();
        }

        // Event for close button - removes current page from navigation stack.
        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }


        private async void DoLogin_Clicked(object sender, EventArgs e)
        {
            labelLogo.IsVisible = false;
            aIndicator.IsVisible = aIndicator.IsRunning = true;

            // A fixed pause of 5000 ms; the handler does no other work while it waits.
            await Task.Delay(5000);
            aIndicator.IsVisible = aIndicator.IsRunning = false;
            labelLogo.IsVisible = true;

            // Pushed as another modal, so the user goes on from the finish page.
            await Navigation.PushModalAsync(new InstFinishPage(instState));
            
        }


    }
}
