/*
 * Final step of an install flow: when shown on a parent device, it saves the collected settings
 * globally, and Finish records the application type and then closes every modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstFinishPage : ContentPage
    {
        private InstallationState instState = null;

        public InstFinishPage(InstallationState inst_state)
        {
            instState = inst_state;

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (instState.instType == InstallationType.ParentDevice)
            {
                DataLayer.Services.LocalDatabaseAccess.GlobalSettings.CopySettings(instState.Settings);
                DataLayer.Services.LocalDatabaseAccess.Instance.SaveGlobalSettings();
            }
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void btnFinish_Clicked(object sender, EventArgs e)
        {
            instState.SaveApplicationType();

            // The count is read once because each pop shrinks ModalStack; rechecking Count in the
            // loop would stop after half the pages, e.g. after 2 of 4.
            int numModals = App.Current.MainPage.Navigation.ModalStack.Count;
            for (int currModal = 0; currModal < numModals; currModal++)
                await App.Current.MainPage.Navigation.PopModalAsync(false);
        }
    }
}
