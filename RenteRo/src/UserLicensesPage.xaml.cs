/*
 * Displays the user's licenses through a UserLicensesViewModel, loading them once but refreshing
 * the notification panel on every appearance. Ordering opens the price page in an in-app web view.
 * Dispose releases both the panel and the view model.
 */
using System;
using System.Text;

using RenteRo.Resx;
using DataLayer.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserLicensesPage : ContentPage, IDisposable
    {
        #region Fields
        bool isInitialized = false;
        UserLicensesViewModel viewModel;
        #endregion

        #region Constructors и Destructors
        public UserLicensesPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new UserLicensesViewModel();
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            NotificationPannel.Dispose();
            viewModel.Dispose();
        }
        #endregion

        #region Events
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isInitialized)
            {
                viewModel.LoadItemsCommand.Execute(null);

                isInitialized = true;
            }

            NotificationPannel.Refresh();
        }

        private void OrderNewLicenses_Tapped(object sender, EventArgs e)
        {
            string url = AppResources._urlPrices;

            // Any failure while building the id leaves url as the bare price address, so the page
            // still opens.
            try
            {
                if (viewModel.Items.Count > 0)
                {
                    int license_id = viewModel.Items[0].Id;
                    // The customer id is the hex of the UTF-8 bytes of "CLS_L_" plus the first
                    // license id. For id 5, "CLS_L_5" gives "43-4C-53-5F-4C-5F-35", and removing
                    // the dashes yields "434C535F4C5F35".
                    string uid = BitConverter.ToString(Encoding.UTF8.GetBytes("CLS_L_" + license_id.ToString()));
                    uid = uid.Replace("-", "");

                    url += "?cuid=";
                    url += uid;
                }
            }
            catch (Exception) { }

            this.Navigation.PushModalAsync(new WebViewPage(url, false) { Title = "" });
        }
        #endregion
    }
}
