/*
 * Lets the user mark the install as a parent or child device, writes that choice into the shared
 * InstallationState, and opens the license page modally with the same state object so the choice
 * carries forward.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallTypePage : ContentPage
    {
        /// <summary>
        /// Held by reference and changed in place, not copied.
        /// </summary>
        private InstallationState instState;

        public InstallTypePage(InstallationState inst_state)
        {
            instState = inst_state;
            InitializeComponent();
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            // Closes only this modal page.
            await Navigation.PopModalAsync();
        }
        async void ParentButton_Clicked(object sender, System.EventArgs e)
        {
            instState.instType = InstallationType.ParentDevice;
            // Sets the type before pushing the license page so that page already sees it.
            await Navigation.PushModalAsync(new LicensePage(instState));
        }
        async void ChildButton_Clicked(object sender, System.EventArgs e)
        {
            instState.instType = InstallationType.ChildDevice;
            await Navigation.PushModalAsync(new LicensePage(instState));
        }
    }
}
