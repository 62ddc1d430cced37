/*
 * Shows one banner at a time at the bottom of a given Grid. ShowNotification starts an async run
 * that queues removal of the previous banner on the main thread, builds a new template hidden and
 * 60 units above its place, adds it, fades and slides it in, and after the duration asks
 * HideNotification to close it. LastState is shared between these steps: Opening while a banner is
 * shown and Closing while it slides out. Tapping a banner hides it, and Dispose unhooks the tap
 * handler from the current banner.
 */
using DataLayer.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenteRo.Helpers
{
    public partial class NotificationHelper : IDisposable
    {
        // Height of the banner, and how far above its place it starts sliding in.
        private const double _ANIMATION_HEIGHT = 60;

        public enum AnimationState
        {
            Idle,
            Opening,
            Closing
        }
#pragma warning disable CA2213 // Disposable fields should be disposed
        private Grid MainGrid;
#pragma warning restore CA2213 // Disposable fields should be disposed
        private AnimationState LastState = AnimationState.Idle;
#pragma warning disable CA2213 // Disposable fields should be disposed
        private ActiveNotificationTemplate LastNotification;
#pragma warning restore CA2213 // Disposable fields should be disposed

        public NotificationHelper(Grid mainGrid)
        {
            MainGrid = mainGrid;
        }

        public void Dispose()
        {
            if (LastNotification != null)
                LastNotification.NotificationTaped -= Template_NotificationTaped;
        }

        private void Template_NotificationTaped(object sender, int e)
        {
            // A tapped banner hides the notification it is bound to.
            HideNotification((sender as ActiveNotificationTemplate).BindingContext as NotificationObject);
        }

        public void ShowNotification(NotificationObject notification, uint duration = 2000)
        {
            // Callers don't wait; with duration 0 the banner stays until it is tapped or replaced.
            _ = ShowNotificationAsync(notification, duration);
        }

        private async Task ShowNotificationAsync(NotificationObject notification, uint duration = 2000)
        {
            // Removing the previous banner is queued to the main thread, so it can run after the
            // new banner below has been assigned and added: the banner and state are taken now.
            var previous = LastNotification;
            bool wasOpening = LastState == AnimationState.Opening;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (previous != null)
                {
                    previous.NotificationTaped -= Template_NotificationTaped;
                    MainGrid.Children.Remove(previous);
                }

                // A banner replaced while still opening also has its running fade and slide
                // cancelled.
                if (wasOpening && previous != null)
                {
                    ViewExtensions.CancelAnimations(previous);
                }
            });

            LastState = AnimationState.Opening;

            // The banner starts transparent and hidden, one full height above its place, so it
            // appears to drop in.
            LastNotification = new ActiveNotificationTemplate(notification)
            {
                Opacity = 0,
                TranslationY = -_ANIMATION_HEIGHT,
                HeightRequest = _ANIMATION_HEIGHT,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                IsVisible = false,
            };

            LastNotification.NotificationTaped += Template_NotificationTaped;

            MainGrid.Children.Add(LastNotification);
            LastNotification.IsVisible = true;

            // Fade (350 ms) and slide (250 ms) run at the same time and are not awaited.
            _ = LastNotification.FadeTo(1.0, 350, Easing.Linear);
            _ = LastNotification.TranslateTo(0.0, 0.0, 250, Easing.CubicOut);

            if (duration > 0)
            {
                await Task.Delay((int)duration);
                // If another banner replaced this one during the delay, the reference check in
                // HideNotification fails and only the state is reset.
                if (notification != null)
                    HideNotification(notification);
            }
        }

        public void HideNotification(NotificationObject notification)
        {
            // A hide request that comes while a banner is closing is ignored.
            if (LastState == AnimationState.Closing)
                return;

            LastState = AnimationState.Closing;

            if (LastNotification != null && LastNotification.BindingContext == notification)
            {
                // The banner slides down by its own height over 150 ms and stays in the grid until
                // the next ShowNotification removes it; the state returns to Idle when the slide
                // ends.
                _ = LastNotification.TranslationYTo(LastNotification.Height, 150).ContinueWith(t => LastState = AnimationState.Idle);
            }
            else
                LastState = AnimationState.Idle;
        }
    }
}
