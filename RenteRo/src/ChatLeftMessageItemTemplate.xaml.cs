/*
 * Chat message view that raises Tapped with its current binding context whenever its content's tap
 * handler runs.
 */
using System;
using DataLayer.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatLeftMessageItemTemplate : ContentView
    {
        public ChatLeftMessageItemTemplate()
        {
            InitializeComponent();
        }

        public event EventHandler<object> Tapped;

        void Content_Tapped(object sender, EventArgs e)
        {
            // Passes BindingContext, not the view, as the argument; does nothing when no handler
            // is subscribed.
            Tapped?.Invoke(this, BindingContext);
        }


    }
}
