/*
 * Grid that shows the main menu logo and fills in its version label when it is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Helpers;


namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuLogo : Grid
    {
        public MainMenuLogo()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which sets up the lblVersion field from the
            // XAML.
            lblVersion.Text = DependencyService.Get<IApplicationInfo>().GetAppVersion();
        }
    }
}
