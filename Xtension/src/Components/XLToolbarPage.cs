using Xamarin.Forms;

namespace Xtension.Components
{
    /// <summary>
    /// A navigation page that shows its pages under the toolbar.
    /// </summary>
    public class XLToolbarPage : NavigationPage
    {
        public XLToolbarPage(Page root) : base(root)
        {
        }
    }
}
