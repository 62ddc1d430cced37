using System.Reflection;
using DataLayer.Helpers;
using RenteRo.Resx;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class App : Application
    {
        /// <summary>
        /// The assembly that holds the strings and the placeholder pictures.
        /// </summary>
        public Assembly appResources { get; } = typeof(AppResources).Assembly;

        public App()
        {
            InitializeComponent();

            // Views that can't show an alert themselves send it here.
            MessagingCenter.Subscribe<MessagingCenterAlert>(this, "message", async alert =>
                await MainPage.DisplayAlert(alert.Title, alert.Message, alert.Cancel));

            MainPage = new RootPage();
        }
    }
}
