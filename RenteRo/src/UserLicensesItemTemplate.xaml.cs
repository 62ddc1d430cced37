/*
 * Code-behind for a compiled XAML content view; its only handler with a body re-applies coercion
 * to a label's Text property each time that label's binding context changes.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Models;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserLicensesItemTemplate : ContentView
    {
        public UserLicensesItemTemplate()
        {
            InitializeComponent();
        }

        void Label_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The null-conditional cast means a sender that is not a Label is ignored without error.
        /// </summary>
        void Label_BindingContextChanged(System.Object sender, System.EventArgs e)
        {
            (sender as Label)?.CoerceValue(Label.TextProperty);
        }

        void Label_SizeChanged(System.Object sender, System.EventArgs e)
        {

        }
    }
}
