/*
 * Stack layout form of the main menu logo; it also labels the app version.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Helpers;


namespace RenteRo
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMenuSNLogo : StackLayout
	{
		public MainMenuSNLogo ()
		{
			InitializeComponent ();

            // The version text comes from the IApplicationInfo implementation registered with
            // DependencyService.
            lblVersion.Text = DependencyService.Get<IApplicationInfo>().GetAppVersion();
        }
	}
}
