/*
 * Derived tiles wire their gesture recognizers to the two protected handlers. The two bindable
 * properties have no change callbacks, and nothing in this class reads them.
 */
using System;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Base of a dashboard tile: a tap raises Tapped with the tile's category; a press dims the
    /// tile until it is released.
    /// </summary>
    public class DashboardItemTemplateBase : ContentView
    {
        public static readonly BindableProperty ShowiconColoredCircleBackgroundProperty =
            BindableProperty.Create(nameof(ShowiconColoredCircleBackground), typeof(bool), typeof(DashboardItemTemplateBase), true);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DashboardItemTemplateBase), Color.Default);

        public bool ShowiconColoredCircleBackground
        {
            get => (bool)GetValue(ShowiconColoredCircleBackgroundProperty);
            set => SetValue(ShowiconColoredCircleBackgroundProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public event EventHandler<ActivityCategory> Tapped;

        protected void OnWidgetTapped(object sender, EventArgs e)
        {
            // Tapped is raised only when the binding context is an ActivityCategory, which the
            // dashboard page sets on each tile; with any other context a tap does nothing.
            if (BindingContext is ActivityCategory category)
                Tapped?.Invoke(this, category);
        }

        protected void OnWidgetPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // Opacity is 0.6 while the pan has started or is running, and goes back to 1 on
            // Completed or Canceled.
            Opacity = e.StatusType == GestureStatus.Started || e.StatusType == GestureStatus.Running ? 0.6 : 1;
        }
    }
}
