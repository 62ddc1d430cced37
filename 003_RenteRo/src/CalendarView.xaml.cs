using DataLayer.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarView : ContentView
    {
        public CalendarView()
        {
            this.InitializeComponent();
        }
		

        protected override void OnBindingContextChanged()
        {
            // Base call raises BindingContextChanged; skipping it silences its subscribers.
            base.OnBindingContextChanged();

            // Any other context type gives null here, skipping the block.
            ActivityObject b = this.BindingContext as ActivityObject;

            if (b != null)
            {
                string cJS = b.ContactJSON;
            }            
        }
    }
}
