using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatRightMessageItemTemplate : Xamarin.Forms.ContentView
    {
       /// <summary>
       /// Raised only from Content_Tapped, the handler for the tap recognizer on the whole card.
       /// </summary>
       public event EventHandler<object>? Tapped;
       public ChatRightMessageItemTemplate()
        {
       	    // this call will create the component tree defined in the
	        // associated Ui definition (the ".xaml" file)
            InitializeComponent();
        }

		/// <summary>
		/// Handle manual Tap gesture
		/// </summary>
		void Content_Tapped(object? sender, EventArgs e)
        {
            // The payload is the BindingContext, an ActivityObject per the XAML x:DataType, so
            // listeners get the activity entry rather than the view.
            Tapped?.Invoke(this, this.BindingContext);
        }
    }
}
