/*
 * Code-behind for a Xamarin.Forms view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Serilog;

namespace RenteRo {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppActView : ContentView {
        public AppActView() {
            // Builds the elements declared in the paired XAML into this view.
            InitializeComponent();
        }
    }
}
