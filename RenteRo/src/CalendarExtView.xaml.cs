/*
 * Builds a calendar entry view whose time labels are created in code at construction, according to
 * the chosen TIME_RANGE, and added to the TimeRange container declared in XAML. Each time label
 * binds to StartDateLocal or EndDateLocal on the binding context and shows it as a short time.
 */
using DataLayer;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class CalendarExtView : ContentView
    {
        /// <summary>
        /// Selects which times are drawn. None leaves TimeRange empty.
        /// </summary>
        public enum TIME_RANGE
        {
            None,
            Full, // 14:30 - above, below
            StartOnly, // 14:30 - above
            EndOnly // 16:30 - below
        }

        public CalendarExtView(TIME_RANGE time_view)
        {
            // Must run first, because the XAML-created TimeRange is only assigned here.
            InitializeComponent();

            if (time_view != TIME_RANGE.None)
            {
                // The resource is stored as OnIdiom<Color>. The cast picks the value for the
                // current device idiom.
                Color text_color = (Color)(OnIdiom<Color>)Application.Current.Resources["EventFooterTextColor"];
                // For EndOnly the label expands into spare space and aligns to the end, so the
                // time sits at the bottom. Otherwise it stays at the top.
                LayoutOptions layout_y = new LayoutOptions()
                {
                    Alignment = time_view == TIME_RANGE.EndOnly ? LayoutAlignment.End : LayoutAlignment.Start,
                    Expands = time_view == TIME_RANGE.EndOnly
                };

                var timeLabel = new Label
                {
                    FontSize = 14,
                    TextColor = text_color,
                    VerticalOptions = layout_y,
                    VerticalTextAlignment = time_view == TIME_RANGE.EndOnly ? TextAlignment.End : TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // "{0:t}" formats with the current culture's short time pattern, for example
                // 14:30.
                timeLabel.SetBinding(Label.TextProperty, time_view == TIME_RANGE.EndOnly ? "EndDateLocal" : "StartDateLocal", BindingMode.Default, null, "{0:t}");
                TimeRange.Children.Add(timeLabel);

                // The first label already shows the start time. Full adds a dash that expands to
                // fill the middle and an end label pinned to the bottom.
                if (time_view == TIME_RANGE.Full)
                {
                    var dashLabel = new Label
                    {
                        Text = "-",
                        FontSize = 14,
                        TextColor = text_color,
                        VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    TimeRange.Children.Add(dashLabel);

                    var endTimeLabel = new Label
                    {
                        FontSize = 14,
                        TextColor = text_color,
                        VerticalOptions = new LayoutOptions(LayoutAlignment.End, false),
                        VerticalTextAlignment = TextAlignment.End,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    endTimeLabel.SetBinding(Label.TextProperty, "EndDateLocal", BindingMode.Default, null, "{0:t}");
                    TimeRange.Children.Add(endTimeLabel);
                }
            }
        }
    }
}
