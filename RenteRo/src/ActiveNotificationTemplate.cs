/*
 * Builds one notification banner around a NotificationObject and turns taps, swipes and shakes
 * into events that carry the notification's Id as an int. The constructor fills MainGrid with a
 * left icon, which is a spinner for NowPlaing and otherwise a font glyph whose text and colour
 * come from Type. It adds a close area in column 2 only when CanDismiss is set, then attaches the
 * pan and tap recognizers and subscribes to "MotionParams" messages. The isPanStarted and
 * isPanCompleted flags are shared by the pan handler and the animation continuations, so a drag
 * and a running slide never overlap. Dispose drops the message subscription.
 */
using DataLayer.Models;
using RenteRo.Helpers;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class ActiveNotificationTemplate : ContentView, System.IDisposable
    {
        /// <summary>
        /// Horizontal offset last applied to Content during the current drag; it is reset to 0 when
        /// a pan starts.
        /// </summary>
        private double LastX = 0;

        /// <summary>
        /// True while a drag is being tracked; it is cleared by a tall vertical drag, a dismissing
        /// swipe or any end or cancel of the gesture.
        /// </summary>
        private bool isPanStarted = false;
        /// <summary>
        /// False while a slide-out or snap-back animation runs, which blocks new drags from
        /// starting or moving Content.
        /// </summary>
        private bool isPanCompleted = true;

        public event System.EventHandler<int> NotificationTaped;
        public event System.EventHandler<int> NotificationDismissed;

        public ActiveNotificationTemplate(NotificationObject notification)
        {
            InitializeComponent();
            BindingContext = notification;

            if (notification.Type == NotificationType.NowPlaing)
            {
                var indicator = new ActivityIndicator
                {
                    Color = Color.White,
                    WidthRequest = 25,
                    IsRunning = true,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 1),
                };

                MainGrid.Children.Add(indicator);
            }
            else
            {
                var label = new Label
                {
                    Margin = new Thickness(3, 1),
                    FontSize = 16,
                    Style = (Style)Application.Current.Resources["FontIcon"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                label.BindingContext = notification;

                // Both the glyph and its colour come from the notification Type through
                // converters.
                label.SetBinding(Label.TextProperty, "Type", BindingMode.Default, new NotificationType2TextImageConverter());

                label.SetBinding(Label.TextColorProperty, "Type", BindingMode.Default, new NotificationType2ColorConverter());

                MainGrid.Children.Add(label);
            }

            if (notification.CanDismiss)
            {
                // The recognizer sits on the StackLayout rather than the glyph, so the whole
                // filled cell responds to taps.
                var closeTap = new TapGestureRecognizer();
                closeTap.NumberOfTapsRequired = 1;
                closeTap.Tapped += CloseButton_Tapped;

                var closeArea = new StackLayout();

                closeArea.GestureRecognizers.Add(closeTap);

                var closeIcon = new Label
                {
                    FontSize = 16,
                    Style = (Style)Application.Current.Resources["FontIcon"],
                    Text = GrialShapesFont.Close,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };

                MainGrid.Children.Add(closeArea, 2, 0);
                closeArea.Children.Add(closeIcon);
            }

            var panGesture = new PanGestureRecognizer { TouchPoints = 1 };
            panGesture.PanUpdated += PanGestureRecognizer_PanUpdated;
            GestureRecognizers.Add(panGesture);

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tapGesture);

            // Dispose removes this subscription.
            MessagingCenter.Subscribe<MotionParams>(this, "MotionParams", MotionReceived);
        }

        public ActiveNotificationTemplate(NotificationType type, string notification, int id = 0, bool can_dismiss = true)
        {
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<MotionParams>(this, "MotionParams");
        }

        private void MotionReceived(MotionParams motion)
        {
            switch (motion.Type)
            {
                case MotionType.Shaked:
                    // A shake during a drag is sent as a synthetic Canceled status, which reaches
                    // the default branch and snaps the banner back.
                    if (isPanStarted)
                    {
                        PanGestureRecognizer_PanUpdated(this, new PanUpdatedEventArgs(GestureStatus.Canceled, 0));
                    }
                    break;
            }
        }

        private void CloseButton_Tapped(object sender, System.EventArgs e)
        {
            NotificationDismissed?.Invoke(this, (int)(BindingContext as NotificationObject).Id);
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            NotificationTaped?.Invoke(this, (int)(BindingContext as NotificationObject).Id);
        }

        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // A drag may start only when no animation is running, and LastX is reset so
                    // the first move is measured from the origin.
                    if (isPanCompleted)
                    {
                        isPanStarted = true;
                        LastX = 0;
                    }
                    break;

                case GestureStatus.Running:
                    if (isPanStarted && isPanCompleted)
                    {
                        // A vertical drag taller than the content stops tracking and slides back
                        // to 0, and further Running events are ignored until a new Started.
                        if (System.Math.Abs(e.TotalY) > Content.Height)
                        {
                            isPanStarted = false;
                            _ = Content.TranslateToExtended(0.0, 0.0, 250);
                        }
                        else if ((e.TotalX - LastX) * (e.TotalX - LastX) >= 4)
                        {
                            // Moves of less than 2 units since the last applied offset are
                            // skipped: with LastX 10, TotalX 11.5 gives 2.25 < 4 and nothing
                            // changes, while TotalX 12 gives 4 and LastX becomes 12.
                            LastX = e.TotalX;

                            if (((NotificationObject)BindingContext).CanDismiss)
                            {
                                // Past a third of the width the banner slides fully out in the
                                // drag's direction: with width 300 and LastX -120, it goes to
                                // -300, and dismissal is raised only after that animation ends.
                                if (System.Math.Abs(LastX) > Content.Width / 3)
                                {
                                    isPanStarted = false;
                                    isPanCompleted = false;
                                    // The end of the animation is handed back to the main
                                    // thread, where the dismiss handlers update the UI.
                                    _ = Content.TranslateToExtended(Content.Width * System.Math.Sign(LastX), 0.0, 250, Easing.CubicInOut).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                                    {
                                        isPanCompleted = true;
                                        NotificationDismissed?.Invoke(this, (int)(BindingContext as NotificationObject).Id);
                                    }));
                                }
                                else
                                {
                                    Content.TranslationX = LastX;
                                }
                            }
                            else
                            {
                                // A banner that can't be dismissed still follows the finger,
                                // limited by Clamp to a quarter of the width either way: with
                                // width 300, a drag to 200 shows 75.
                                Content.TranslationX = LastX.Clamp(-Content.Width / 4, Content.Width / 4);
                            }
                        }
                    }
                    break;

                // Completed, Canceled and the synthetic shake cancel end the drag; a snap-back
                // starts only if no animation is already running, so releasing during a slide-out
                // does not pull the banner back.
                default:
                    isPanStarted = false;
                    if (isPanCompleted)
                    {
                        isPanCompleted = false;
                        // The flag is restored on the main thread once the snap-back ends.
                        _ = Content.TranslateToExtended(0.0, 0.0, 250, Easing.CubicInOut).ContinueWith(t => Device.BeginInvokeOnMainThread(() => isPanCompleted = true));
                    }
                    break;
            }
        }
    }
}
