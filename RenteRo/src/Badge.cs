/*
 * Draws a Frame holding a Label, and each bindable property's change callback copies its new value
 * onto one of them. Xamarin.Forms raises propertyChanged only on an actual change, so the
 * constructor applies the defaults itself (white text, red background, size 20) when it builds the
 * frame and label.
 */
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A round mark with a short text, such as a count of new records or a status dot.
    /// </summary>
    public class Badge : ContentView
    {
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(Badge), string.Empty,
            propertyChanged: (b, o, n) => ((Badge)b)._label.Text = (string)n);

        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(Badge), Color.White,
            propertyChanged: (b, o, n) => ((Badge)b)._label.TextColor = (Color)n);

        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(Badge), Color.Red,
            propertyChanged: (b, o, n) => ((Badge)b)._frame.BackgroundColor = (Color)n);

        /// <summary>
        /// Any size change recomputes all three size-dependent values together through ApplySize.
        /// </summary>
        public static readonly BindableProperty BadgeSizeProperty = BindableProperty.Create(nameof(BadgeSize), typeof(double), typeof(Badge), 20.0,
            propertyChanged: (b, o, n) => ((Badge)b).ApplySize());

        private readonly Label _label;
        private readonly Frame _frame;

        public Badge()
        {
            _label = new Label { TextColor = BadgeTextColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            _frame = new Frame { Padding = new Thickness(4, 0), HasShadow = false, BackgroundColor = BadgeBackgroundColor, Content = _label };
            Content = _frame;
            ApplySize();
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public Color BadgeTextColor
        {
            get => (Color)GetValue(BadgeTextColorProperty);
            set => SetValue(BadgeTextColorProperty, value);
        }

        public Color BadgeBackgroundColor
        {
            get => (Color)GetValue(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }

        /// <summary>
        /// Height of the mark; it is at least as wide, and its text scales with it.
        /// </summary>
        public double BadgeSize
        {
            get => (double)GetValue(BadgeSizeProperty);
            set => SetValue(BadgeSizeProperty, value);
        }

        /// <summary>
        /// With BadgeSize 20, the height and minimum width become 20, the corner radius 10 (a
        /// circle while the text fits) and the font size 12. Longer text can widen the frame past
        /// the minimum, and the horizontal padding of 4 keeps the text off the rounded ends.
        /// </summary>
        private void ApplySize()
        {
            _frame.HeightRequest = _frame.MinimumWidthRequest = BadgeSize;
            _frame.CornerRadius = (float)(BadgeSize / 2);
            _label.FontSize = BadgeSize * 0.6;
        }
    }
}
