/*
 * Content view whose compiled XAML controls read their bindings from the AttachmentsViewModel
 * handed to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentCmdToolView : ContentView
	{
        public AttachmentCmdToolView (AttachmentsViewModel model)
        {
            InitializeComponent ();
            // The view keeps no other state, so all displayed data comes from this model.
            this.BindingContext = model;
        }
    }
}
