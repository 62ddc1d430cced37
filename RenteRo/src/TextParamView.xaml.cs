using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Param to select text
    /// </summary>
    public partial class TextParamView : ContentView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TextParamView()
        {
            // Builds the XAML grid; its bindings use the inherited BindingContext.
            InitializeComponent();
        }
    }
}
