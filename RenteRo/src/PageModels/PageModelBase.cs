using Xtension;
using Xamarin.Forms;

namespace RenteRo.PageModels
{
    /// <summary>
    /// Base of the page models: the page it serves, set by that page.
    /// </summary>
    public abstract class PageModelBase : ObservableObject
    {
        public Page Page { get; set; }
    }
}
