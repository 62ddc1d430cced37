/*
 * Reusable Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallView : ContentView
	{
		public CallView ()
		{
			// Builds the XAML-declared children; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
