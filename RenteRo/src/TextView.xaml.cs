/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DataLayer.Models;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextView : ContentView
    {
        public TextView()
        {
			// Builds the elements declared in XAML; must run before any are accessed.
			InitializeComponent();
        }
    }
}
