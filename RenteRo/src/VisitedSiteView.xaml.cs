/*
 * A view for a bound activity item that switches its title label to tail truncation when the bound
 * title is a long link.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DataLayer.Models;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitedSiteView : ContentView
    {
        public VisitedSiteView ()
		{
			InitializeComponent ();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var item = (BindingContext as ActivityObject);

            // Any other binding context is skipped. Example: a 151-character title starting with
            // "http" is truncated at its tail, while a 150-character one is left as it is.
            if (item != null && item.Title != null && item.Title.StartsWith("http") && item.Title.Length > 150)
            {
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            }
        }
	}
}
