/*
 * A Xamarin.Forms content view whose constructor builds its layout from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseActivityView : ContentView
    {
        public BaseActivityView()
        {
            InitializeComponent();
        }
    }
}
