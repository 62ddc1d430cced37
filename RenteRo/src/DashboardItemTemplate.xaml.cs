/*
 * Code-behind for a view whose XAML is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xt = Xtension.Markup;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class  DashboardItemTemplate : DashboardItemTemplateBase
    {
        public DashboardItemTemplate()
        {
            // Builds the elements declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
