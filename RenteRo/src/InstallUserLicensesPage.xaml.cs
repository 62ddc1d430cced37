/*
 * Shows the license list as an installation step, binding a UserLicensesViewModel and loading its
 * items on the first appearance. When an InstallationState is supplied, the Next button is enabled
 * only while the view model is not busy, and it follows the view model's IsBusy change
 * notifications. Next opens InstFinishPage modally with that state. Dispose must be called to
 * detach the handler and dispose the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallUserLicensesPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Set for the whole of a Next click, so taps made while the modal push is awaited are
        /// ignored.
        /// </summary>
        private bool isBuisy = false;
        private readonly InstallationState instState = null;
        private readonly UserLicensesViewModel viewModel;
        private bool isInitialized = false;


        public InstallUserLicensesPage(InstallationState inst_state)
        {
            this.instState = inst_state;

			InitializeComponent();

			BindingContext = viewModel = new UserLicensesViewModel();
            // Sets the starting state before subscribing, so Next begins disabled if the view
            // model is already busy.
            if (this.instState != null) { this.btnNext.IsEnabled = CanProceed; }

            this.viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public void Dispose()
        {
            this.viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            this.viewModel.Dispose();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Items load only on the first appearance, so coming back from a modal page does not
            // reload them.
            if (!this.isInitialized)
            {
                this.viewModel.LoadItemsCommand.Execute(null);
                this.isInitialized = true;
            }
        } // protected override void OnAppearing()

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so without an installation state the
            // hardware back button does nothing here.
            if (instState == null) { return true; }
            return base.OnBackButtonPressed();
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.instState != null)
            {
                switch (e.PropertyName)
                {
                    case "IsBusy":
                        this.btnNext.IsEnabled = CanProceed;
                        break;
                    default:
                        break;
                }
            }
        }

        private bool CanProceed { get { return !this.viewModel.IsBusy; } }
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            if (isBuisy) { return; }

            isBuisy = true;

            if (instState != null)
            {
                await Navigation.PushModalAsync(new InstFinishPage(instState));
            }

            isBuisy = false;
        } // private async void btnNext_Clicked(object sender, EventArgs e)

        private void OrderNewLicenses_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(RenteRo.Resx.AppResources._urlPrices));
        }

    } // public partial class InstallUserLicensesPage : ContentPage
}
