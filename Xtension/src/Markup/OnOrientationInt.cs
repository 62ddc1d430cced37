/*
 * A non-generic OnOrientation of int, which markup can name directly.
 */
namespace Xtension.Markup
{
    public class OnOrientationInt : OnOrientation<int>
    {
    }
}
