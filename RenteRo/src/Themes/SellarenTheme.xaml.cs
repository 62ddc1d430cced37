/*
 * Code-behind for a resource dictionary whose entries are defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo {
    public partial class SellarenTheme : ResourceDictionary {
        public SellarenTheme() {
            // Loads the XAML-defined resources into this dictionary.
            InitializeComponent();
        }
    }
}
