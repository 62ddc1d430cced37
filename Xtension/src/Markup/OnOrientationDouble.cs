/*
 * A non-generic OnOrientation of double, which markup can name directly.
 */
namespace Xtension.Markup
{
    public class OnOrientationDouble : OnOrientation<double>
    {
    }
}
