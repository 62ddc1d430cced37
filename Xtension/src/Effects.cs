using Xamarin.Forms;

namespace Xtension
{
    /// <summary>
    /// Attached properties that change how a view is drawn.
    /// </summary>
    public static class Effects
    {
        /// <summary>
        /// Rounds the corners of a BoxView by the given radius; the platform's BoxView renderer
        /// draws the rounding.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached(
            "CornerRadius", typeof(double), typeof(Effects), 0.0, propertyChanged: OnCornerRadiusChanged);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BoxView box)
            {
                box.CornerRadius = new CornerRadius((double)newValue);
            }
        }
    }
}
