/*
 * Shows a license text in a scroll view, keeps the user there until the text has been scrolled to
 * its end, then opens the next setup page as a modal page. Both user scrolling and layout changes
 * lead to ScrollView_Scrolled, which marks the shared InstallationState as read and relabels the
 * accept button. Until then, the accept button only pages the text down. Once the text is read,
 * the installation type and the login flag decide between the login page and the next setup page.
 */
using System;
using System.Threading.Tasks;
using RenteRo.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Services;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePage : ContentPage
    {
        readonly InstallationState instState;
        /// <summary>
        /// Set before a page is pushed, so that further taps during the await don't push a second
        /// page; OnAppearing clears it, so returning here allows one more push.
        /// </summary>
        bool _launchedNextStep;

        public LicensePage(InstallationState inst_state)
        {
            instState = inst_state;
            InitializeComponent();

            BindingContext = new LicenseViewModel();
            // Once the text is laid out, text that fits the view is read without any scrolling.
            scrlViewLicenseContent.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ScrollView.ContentSize))
                    ScrollView_Scrolled(s, null);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _launchedNextStep = false;
            if (instState.isLoginDone)
                return;

            // Reads the token flag off the UI thread without awaiting it, so a tap made before the
            // task finishes still sees the old isLoginDone value.
            Task.Run(() =>
            {
                return instState.isLoginDone = DataRequestService.HasAccessToken;
            });
        }

        async void AcceptButton_Clicked(object sender, EventArgs e)
        {
#pragma warning disable CA1031 // Do not catch general exception types
            try
            {
                // Text that fits the view never scrolls, so its end is checked before paging.
                if (!instState.wasLicenseRead)
                    ScrollView_Scrolled(scrlViewLicenseContent, null);
                if (!instState.wasLicenseRead)
                {
                    // Scrolls down by one visible height; the user taps again once the end is
                    // reached.
                    await scrlViewLicenseContent.ScrollToAsync(0, scrlViewLicenseContent.ScrollY + scrlViewLicenseContent.Height, true);
                }
                else
                {
                    if (_launchedNextStep)
                        return;
                    _launchedNextStep = true;

                    // ParentDevice installs go on to settings after login, and all other types go
                    // on to device naming.
                    if (instState.instType == InstallationType.ParentDevice)
                    {
                        if (!instState.isLoginDone)
                        {
                            // Simple installation => Login?
                            await Navigation.PushModalAsync(new SimpleLoginPage(instState));
                        }
                        else
                        {
                            // Simple installation
                            await Navigation.PushModalAsync(new InstallSettingsPage(instState));
                        }
                    }
                    else
                    {
                        if (!instState.isLoginDone)
                        {
                            // Target installation => Login?
                            await Navigation.PushModalAsync(new SimpleLoginPage(instState));
                        }
                        else
                        {
                            // Target installation
                            await Navigation.PushModalAsync(new DeviceNamePage(instState));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Errors are ignored.
            }
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (instState.wasLicenseRead)
                return;

            var scrView = sender as ScrollView;
            if (scrView == null)
                return;

            // With ScrollY 890, Height 100 and ContentSize 1000, the sum 890+100+10 reaches 1000
            // and counts as the end; the 10-unit margin absorbs small shortfalls near the bottom.
            if (scrView.ScrollY + scrView.Height + 10 >= scrView.ContentSize.Height)
            {
                btnAccept.Text = AppResources.StringNext;
                instState.wasLicenseRead = true;
            }
        }

        /// <summary>
        /// Consuming the press keeps the user on this modal page until Accept moves them forward.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // do not allow back navigation
            return true;
        }
    }
}
