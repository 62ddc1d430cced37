/*
 * A Xamarin.Forms content view whose layout comes from XAML compiled at build time, as its
 * XamlCompilation attribute requests.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DataLayer.Models;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationTemplate : ContentView
	{
		public NotificationTemplate ()
		{
			// Builds the elements declared in the XAML, so named elements can be used only after
			// this call.
			InitializeComponent();
		}

        private void NotificationTemplate_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is NotificationObject notificationObject)
            {

            }
        }
    }
}
