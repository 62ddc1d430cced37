/*
 * A non-generic OnOrientation of LayoutOptions, which markup can name directly.
 */
using Xamarin.Forms;

namespace Xtension.Markup
{
    public class OnOrientationLayoutOptions : OnOrientation<LayoutOptions>
    {
    }
}
