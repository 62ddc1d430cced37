/*
 * Backs a Xamarin.Forms content view whose children are built from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Models;
using Xtension.Markup;

namespace RenteRo
{
	public partial class DeviceTemplate : ContentView
	{
        public DeviceTemplate ()
		{
			InitializeComponent ();
		}
    }
}
