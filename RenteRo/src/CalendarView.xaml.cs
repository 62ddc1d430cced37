/*
 * Code-behind for a XAML-compiled Xamarin.Forms content view whose binding-context override only
 * defers to the base class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarView : ContentView
    {
        public CalendarView()
        {
            // Builds the elements declared in XAML; they are unavailable before this call.
            this.InitializeComponent();
        }
		

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
