/*
 * Presents a modal choice between signing in and registering, handing the shared InstallationState
 * to whichever page the user opens next and disabling registration when that state marks a new
 * registration.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTypePage : ContentPage
    {
        InstallationState instState;

        public LoginTypePage(InstallationState inst_state)
        {
            instState = inst_state; //reference for following steps

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Checked on every appearance, so returning from a pushed page re-evaluates it;
            // nothing here re-enables the button once disabled.
            if (instState.isNewRegistration)
            {
                btnRegister.IsEnabled = false;
            }
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void LoginButton_Clicked(object sender, EventArgs e)
        {
            // Both choices push modally, stacking above this page rather than replacing it.
            await Navigation.PushModalAsync(new SimpleLoginPage(instState));
        }

        async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new RegistrationPage(instState));
        }
    }
}
