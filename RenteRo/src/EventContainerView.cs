using System;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// One activity in a list: its time (and its type when the list holds every type), the view
    /// of its type and its attachments. A tap raises Tapped with the activity.
    /// </summary>
    public class EventContainerView : ContentView
    {
        private readonly bool _isSpecificType;
        private readonly bool _previewButtonEnabled;
        private AttachmentView _attachmentView;
        private bool _visibilaty;

        /// <param name="isSpecificType">The list holds one type, so the type is not named.</param>
        /// <param name="previewButtonEnabled">The attachments show their preview button.</param>
        public EventContainerView(bool isSpecificType, bool previewButtonEnabled)
        {
            _isSpecificType = isSpecificType;
            _previewButtonEnabled = previewButtonEnabled;
            // The same colour the list restores when the row is deselected.
            BackgroundColor = ResourceHelper.getNamedColorResource("BaseContainerColor", Color.White);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Tapped?.Invoke(this, BindingContext);
            GestureRecognizers.Add(tap);
        }

        public event EventHandler<object> Tapped;

        /// <summary>
        /// False while the row is far out of sight: its attachments then release their pictures.
        /// </summary>
        public bool Visibilaty
        {
            get => _visibilaty;
            set
            {
                _visibilaty = value;
                if (_attachmentView != null)
                    _attachmentView.Visibility = value;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _attachmentView = null;
            if (!(BindingContext is ActivityObject activity))
            {
                Content = null;
                return;
            }

            string time = activity.TimeStampLocal.ToString("t");
            var layout = new StackLayout { Spacing = 2, Padding = new Thickness(10, 5) };
            layout.Children.Add(new Label
            {
                Text = _isSpecificType ? time : time + "  " + EventType2TextConverter.ActivityType2PluralText((ActivityType)activity.Type),
                FontSize = 14,
                TextColor = ResourceHelper.getNamedColorResource("EventTitleColor", Color.Default)
            });
            layout.Children.Add(CreateActivityView(activity));
            if (activity.Attachments.Count > 0)
            {
                _attachmentView = new AttachmentView(activity.Attachments) { PreviewButtonEnabled = _previewButtonEnabled, Visibility = _visibilaty };
                layout.Children.Add(_attachmentView);
            }
            Content = layout;
        }

        private static View CreateActivityView(ActivityObject activity)
        {
            switch ((ActivityType)activity.Type)
            {
                case ActivityType.Call: return new CallView();
                case ActivityType.Message:
                case ActivityType.Chat: return new MessageView();
                case ActivityType.VisitedSite: return new VisitedSiteView();
                case ActivityType.Contact: return new ContactView();
                // The calendar view binds the event that the sync stored under the record's id.
                case ActivityType.Calendar: return Named(activity, new CalendarView { BindingContext = LocalDatabaseAccess.Instance.GetCalendarEvent(activity.Id) });
                case ActivityType.AppAction: return Named(activity, new AppActView());
                case ActivityType.SystemAction: return Named(activity, new SysActView());
                case ActivityType.Text: return new TextView();
                default: return new BaseActivityView();
            }
        }

        /// <summary>
        /// The view under a line that names the record, which the view itself does not: its app,
        /// else its title.
        /// </summary>
        private static View Named(ActivityObject activity, View view)
        {
            var name = new Label
            {
                Text = string.IsNullOrEmpty(activity.AppName) ? activity.Title : activity.AppName,
                Margin = new Thickness(40, 0, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            return new StackLayout { Spacing = 0, Children = { name, view } };
        }
    }
}
