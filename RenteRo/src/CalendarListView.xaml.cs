/*
 * Keeps a vertical list of calendar events in step with the CalendarItemsViewModel found in the
 * binding context. When the binding context changes, the view detaches from the old model,
 * attaches to the new one and asks it for a delayed reload. Each ItemsLoaded event rebuilds
 * ActivitiesLayout from scratch. The rebuild walks day by day from the search's LowerDate toward
 * UpperDate, adding a date heading and one CalendarExtView per event that overlaps that day.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DataLayer.Models;
using DataLayer.Helpers;
using RenteRo.Resx;
using Serilog;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarListView : ContentView, IDisposable
    {
        /// <summary>
        /// Model whose ItemsLoaded event this view is subscribed to; the handler must come off it
        /// before the field is replaced or disposed, otherwise the old model keeps calling into
        /// this view.
        /// </summary>
        CalendarItemsViewModel viewModel;
        DateTime curDate = new DateTime(0);
        private ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        readonly Color defaultItemColor = ResourceHelper.getNamedColorResource("BaseContainerColor", Color.White);
        readonly Color selectedItemColor = Color.LightCyan;
        readonly Color defaultNavigationColor = ResourceHelper.getNamedColorResource("HWColor", Color.Default);
        readonly Color specificNavigationColor = Color.LightBlue;

        public CalendarListView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception) { }
        }
        public void Dispose()
        {
            if (viewModel != null)
                viewModel.ItemsLoaded -= ViewModel_ItemsLoadedEvent;
            // close safe-keeping objects
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Detach from the previous model first, so that swapping contexts never leaves this
            // view subscribed twice or to a stale model.
            if (viewModel != null)
                viewModel.ItemsLoaded -= ViewModel_ItemsLoadedEvent;
            this.viewModel = this.BindingContext as CalendarItemsViewModel;
            if (this.viewModel != null)
            {
                this.viewModel.ItemsLoaded += ViewModel_ItemsLoadedEvent;
                // RequestRefresh is async void, so this call returns at its first await and the
                // reload finishes later.
                RequestRefresh();
            }
        }
        async void RequestRefresh()
        {
            // The short wait lets binding finish before the items are cleared and reloaded; a
            // context that went meanwhile leaves nothing to reload.
            await Task.Delay(200);
            if (viewModel == null)
                return;
            // Refresh Items Source
            viewModel.Items.Clear();
            try
                { viewModel.LoadMoreItemsCommand.Execute(viewModel.SearchParams); }
            catch { }
        }

        private void ViewModel_ItemsLoadedEvent(object source, EventArgs args)
        {
            try
            {
                // Every load starts from an empty layout, so only the latest result set is shown.
                ActivitiesLayout.Children.Clear();

                
                Style daytitleStyle = ResourceHelper.getNamedResource<Style>("DateCaptionStyle", new Style(typeof(Label)));

                // With no items, a single "no records" label is shown and the day walk is skipped.
                if (viewModel.Items.Count == 0)
                {
                    Label noFound = new Label
                    {
                        Text = AppResources._StringNoRecordsFound,
                        Style = daytitleStyle,
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Opacity = 0.8,
                    };
                    ActivitiesLayout.Children.Add(noFound);
                    return;
                }

                DateTime currentDate = viewModel.SearchParams.LowerDate;

                // A copy of the items, so the day walk searches a fixed list.
                var all = new List<CalendarObject>(viewModel.Items);

                // A do-while always renders LowerDate's day, even when UpperDate is not after
                // LowerDate.
                do
                {
                    // An event belongs to a day if it starts on or before that day and ends after
                    // its midnight. For example, an event from 10 Mar 14:00 to 11 Mar 09:00
                    // appears on both 10 and 11 Mar. One ending exactly at 11 Mar 00:00 appears
                    // only on 10 Mar.
                    var itemList = all.FindAll(c => (c.StartDateLocal.Date <= currentDate && c.EndDateLocal > currentDate));
                    //if we have any eevents to add on the specific day, add
                    if (itemList.Count > 0)
                    {
                        //add the day label
                        Label dayTitle = new Label { Text = currentDate.ToString("D"), Style = daytitleStyle };
                        ActivitiesLayout.Children.Add(dayTitle);

                        //add items on given day
                        foreach (CalendarObject calendarObj in itemList)
                        {
                            // The time range depends on where the day falls in the event. All-day
                            // events get None. An event that starts and ends on this day gets
                            // Full. Starting here gets StartOnly, ending here gets EndOnly, and a
                            // day strictly inside a multi-day event gets None.
                            CalendarExtView.TIME_RANGE displayTimeRange;
                            //if is all-day, show no time at all
                            if (calendarObj.IsAllDay)
                                displayTimeRange = CalendarExtView.TIME_RANGE.None;
                            else if (calendarObj.StartDateLocal.Date == currentDate)
                            {
                                if (calendarObj.EndDateLocal.Date == currentDate)
                                    displayTimeRange = CalendarExtView.TIME_RANGE.Full;
                                else
                                    displayTimeRange = CalendarExtView.TIME_RANGE.StartOnly;
                            }
                            else if (calendarObj.EndDateLocal.Date == currentDate)
                                displayTimeRange = CalendarExtView.TIME_RANGE.EndOnly;
                            else
                                displayTimeRange = CalendarExtView.TIME_RANGE.None;

                            // The event becomes the view's binding context, so the row displays
                            // that event's data.
                            CalendarExtView extView = new CalendarExtView(displayTimeRange)
                            {
                                BindingContext = calendarObj,
                            };

                                ActivitiesLayout.Children.Add(extView);
                        }
                    }
                    // The walk advances one day at a time and stops once the date reaches
                    // UpperDate, so a midnight UpperDate's own day is not listed.
                    currentDate = currentDate.AddDays(1);
                } while (currentDate < viewModel.SearchParams.UpperDate);

            }
            catch (Exception)
            {
                // Any exception while building shows one generic alert through MessagingCenter
                // under the "message" key; rows added before the failure stay in the layout.
                MessagingCenter.Send(new MessagingCenterAlert
                {
                    Title = "Error",
                    Message = "Unable to load items.",
                    Cancel = "OK"
                }, "message");
            }
            finally
            {
             }

        }
    }
}
