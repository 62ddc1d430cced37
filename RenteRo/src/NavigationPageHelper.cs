/*
 * Factory that wraps a page in the toolbar-capable navigation page type.
 */
using Xamarin.Forms;
using Xtension.Components;

namespace RenteRo
{
    public static class NavigationPageHelper
    {
        public static NavigationPage Create(Page page)
        {
            return new XLToolbarPage(page);
        }
    }
}
