/*
 * Fills this resource dictionary at runtime by loading the XAML tied to SellarenTheme.
 */
using Xamarin.Forms;

namespace RenteRo
{
    public partial class SellarenTheme : ResourceDictionary
    {
        void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(SellarenTheme));
        }
    }
}
