/*
 * Builds a scrolling list of activity entries from an EventItemsViewModel, grouping them under
 * date captions, paging with a "more" button, tracking tapped selections and hiding entries far
 * from the scroll position. Setting the binding context subscribes to the view model's events and
 * calls RequestRefresh, which clears everything and runs LoadMoreItemsCommand. Each ItemsLoaded
 * event then appends that batch's NewItems to ActivitiesLayout. BtnMore_Clicked asks for the next
 * batch, and a "remove" CommandExecuted deletes the selected views. curDate, the scroll offset and
 * the two selection lists are shared across these handlers and reset only by RequestRefresh or by
 * selection changes.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Serilog;
using DataLayer;
using DataLayer.Helpers;
using DataLayer.Models;

using System.Threading.Tasks;
using System.Collections;

namespace RenteRo
{
    public partial class EventsListView : ContentView, IDisposable
    {
        /// <summary>
        /// Scroll offset at which visibility was last recomputed; it is the centre of the window
        /// used by SetChildsVisibilaty.
        /// </summary>
        double LastScrollY = 0;
        /// <summary>
        /// A single button instance that is appended after a full batch and taken out again when
        /// clicked.
        /// </summary>
        Button btnMore;
        ActivityIndicator aiLoadingProgress;

        private ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        /// <summary>
        /// Date of the most recent caption, kept across batches so a batch that continues the same
        /// day adds no second caption. MinValue makes the first entry always get a caption.
        /// </summary>
        DateTime curDate = DateTime.MinValue;

        EventItemsViewModel viewModel;

        /// <summary>
        /// Colour restored on entries that are deselected.
        /// </summary>
        private readonly Color defaultItemColor;
        private readonly Color selectedItemColor;
        /// <summary>
        /// Selected views and their items are added and removed together, and the view model's
        /// selection is updated in step with them.
        /// </summary>
        private List<View> _selectedViews;
        private List<ItemBaseObject> _selectedItems;

        public EventsListView()
        {
            InitializeComponent();

            btnMore = new Button
            {
                Text = Resx.AppResources._StringMoreActivities,
                BackgroundColor = Color.Transparent
            };

            aiLoadingProgress = new ActivityIndicator { };

            defaultItemColor = RenteRo.ResourceHelper.getNamedColorResource("BaseContainerColor", defaultValue: Color.White);
            selectedItemColor = Color.LightCyan;
            _selectedViews = new List<View>();
            _selectedItems = new List<ItemBaseObject>();

            btnMore.Clicked += BtnMore_Clicked;
            // The first rows arrive before the list is laid out; their visibility is decided
            // again once the list has its size.
            ActivitiesView.SizeChanged += (s, e) => SetChildsVisibilaty();
        }

        public void Dispose()
        {
            // Both handlers are detached, so the view model neither keeps nor calls this view.
            if (viewModel != null)
            { 
                viewModel.ItemsLoaded -= ViewModel_ItemsLoadedEvent;
                viewModel.CommandExecuted -= ViewModel_CommandExecuted;
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        /// <summary>
        /// The old view model's handlers are removed before the new one is subscribed, so a context
        /// switch never leaves two subscriptions. A non-model context leaves viewModel null and
        /// loads nothing.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (viewModel != null)
            {
                viewModel.ItemsLoaded -= ViewModel_ItemsLoadedEvent;
                viewModel.CommandExecuted -= ViewModel_CommandExecuted;
            }
            viewModel = BindingContext as EventItemsViewModel;
            if (viewModel != null)
            {
                viewModel.ItemsLoaded += ViewModel_ItemsLoadedEvent;
                viewModel.CommandExecuted += ViewModel_CommandExecuted;
                RequestRefresh();
            }
        }

        /// <summary>
        /// Only the "remove" command changes the layout; every other command name is ignored here.
        /// </summary>
        private void ViewModel_CommandExecuted(object sender, string cmdName)
        {
            if (cmdName.Equals("remove"))
            {
                ViewModel_ItemRemovedEvent(sender, new EventArgs());
            }
        }

        /// <summary>
        /// When false, tapping an unselected entry replaces the current selection instead of adding
        /// to it.
        /// </summary>
        public bool IsMultiselection { get; set; } = false;
        public event EventHandler<IEnumerable<ItemBaseObject>> SelectionChanged;
        public event EventHandler SelectionCleared;

        /// <summary>
        /// Resets the highlight on every selected view, empties both lists and the view model's
        /// selection, then raises SelectionCleared.
        /// </summary>
        public void ClearSelection()
        {
            foreach (View bco in _selectedViews)
                bco.BackgroundColor = defaultItemColor;
            _selectedViews.Clear();
            _selectedItems.Clear();
            viewModel.ClearItemSelection();

            SelectionCleared?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// async void: exceptions here are not observable by callers. Without a viewModel after
        /// the delay nothing is loaded.
        /// </summary>
        public async void RequestRefresh()
        {
            ActivitiesLayout.Children.Clear();

            LastScrollY = 0;

            curDate = DateTime.MinValue;

            // The short delay lets the cleared layout settle before the view model lists are
            // emptied and a fresh load starts; a context that went meanwhile leaves nothing to
            // load.
            await Task.Delay(200);
            if (viewModel == null)
                return;

            viewModel.Items.Clear();
            viewModel.NewItems.Clear();

            viewModel.LoadMoreItemsCommand.Execute(viewModel.SearchParams);
        }

        /// <summary>
        /// Appends only viewModel.NewItems, so earlier batches stay in place. The spinner is
        /// stopped first, whether or not this batch succeeds.
        /// </summary>
        private void ViewModel_ItemsLoadedEvent(object source, EventArgs args)
         {
            aiLoadingProgress.IsRunning = false;

            try
            {
                StackLayout layout = ActivitiesLayout;
                Style
                styleLabel = RenteRo.ResourceHelper.getNamedResource("DateCaptionStyle", new Style(typeof(Label)));

                // An empty Items list shows one placeholder label: "no records found" when a
                // search is applied, otherwise the favourites or general "none yet" text.
                if (viewModel.Items.Count == 0)
                {
                    Label lbl = new Label
                    {
                        Text = viewModel.SearchParams.IsApplied ? Resx.AppResources._StringNoRecordsFound
                                : (viewModel.SearchParams.FavoritesOnly ? Resx.AppResources._StringNoFavoritesYet : Resx.AppResources.StringNoRecordsYet),
                        Style = styleLabel,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Opacity = 0.8
                    };
                    layout.Children.Add(lbl);
                    return;
                }

                foreach (var activity in viewModel.NewItems)
                {
                    // Example: three items dated A, A, B produce caption A, entry, entry, caption
                    // B, entry.
                    if (activity.TimeStampLocal.Date != curDate)
                    {
                        curDate = activity.TimeStampLocal.Date;
                        Label lbl = new Label
                        {
                            Text = curDate.ToString("D"),
                            Style = styleLabel
                        };
                        layout.Children.Add(lbl);
                    }

                    // Chat searches draw plain messages (status 0, no screenshot, no attachments)
                    // as bubbles. TypeExtension 1 goes left, and every other value goes right.
                    if (viewModel.SearchParams.IsChatType
                     && activity.Status == 0
                     && !activity.HaveScreenshot
                     && activity.Attachments.Count == 0)
                    {
                        if (activity.TypeExtension == 1)
                        {
                            ChatLeftMessageItemTemplate itemView = new ChatLeftMessageItemTemplate()
                            { BindingContext = activity };
                            itemView.Tapped += ActivityEventSelected;
                            layout.Children.Add(itemView);
                        }
                        else
                        {
                            ChatRightMessageItemTemplate itemView = new ChatRightMessageItemTemplate()
                            { BindingContext = activity };
                            itemView.Tapped += ActivityEventSelected;
                            layout.Children.Add(itemView);
                        }
                    }
                    else if (activity.Type != 314 && activity.Type != 114)
                    {
                        // The first argument is true whenever the search is limited to one
                        // activity type.
                        EventContainerView itemView = new EventContainerView(viewModel.SearchParams.ActType != ActivityType.All, false)
                        {
                            BindingContext = activity
                        };
                        itemView.Tapped += ActivityEventSelected;
                        layout.Children.Add(itemView);
                    }
                };

                // A batch of exactly FrameSize items may have more after it. With FrameSize 20, a
                // batch of 20 shows the button and a batch of 13 does not.
                if (viewModel.NewItems.Count == viewModel.FrameSize)
                {
                    layout.Children.Add(btnMore);
                }

                // Removes the spinner that BtnMore_Clicked appended.
                int aiIndx = ActivitiesLayout.Children.IndexOf(aiLoadingProgress);
                if (aiIndx > 0)
                    ActivitiesLayout.Children.RemoveAt(aiIndx);
                SetChildsVisibilaty();
            }
            catch (Exception)
            {
                MessagingCenter.Send<MessagingCenterAlert>(new DataLayer.Helpers.MessagingCenterAlert
                {
                    Title = "Error",
                    Message = "Unable to load items.",
                    Cancel = "OK"
                }, "message");
            }
            finally
            { }
        }

        /// <summary>
        /// Deletes each selected view from the layout, then empties both selection lists and raises
        /// SelectionCleared. The view model's selection is not cleared here.
        /// </summary>
        private void ViewModel_ItemRemovedEvent(object source, EventArgs args)
        {
            foreach(View bco in _selectedViews)
            {
                int itemIndex = ActivitiesLayout.Children.IndexOf(bco);
                // A date caption sits directly above its first entry. If the entry is also the
                // last one of that date (next child is another caption, the "more" button or none),
                // the caption would be left orphaned, so it is removed first.
                if (itemIndex > 0)
                {
                    // Example: children [captionA, e1, captionB, e2]. Removing e1 also removes
                    // captionA, because the next child is a caption. Removing e2 removes captionB,
                    // because it is the last child.
                    if( ActivitiesLayout.Children[itemIndex - 1] is Label
                        && (itemIndex == ActivitiesLayout.Children.Count - 1
                            || ActivitiesLayout.Children[itemIndex + 1] is Label
                            || ActivitiesLayout.Children[itemIndex + 1] is Button)
                    )
                        ActivitiesLayout.Children.RemoveAt(itemIndex - 1);
                }
                ActivitiesLayout.Children.Remove(bco);
            }
            _selectedViews.Clear();
            _selectedItems.Clear();

            SelectionCleared?.Invoke(this, new EventArgs());
            SetChildsVisibilaty();
        }

        /// <summary>
        /// The spinner is appended before the button is removed, so it takes the button's place at
        /// the bottom of the list. The delay runs before the next batch is requested.
        /// </summary>
        async void BtnMore_Clicked(object sender, EventArgs e)
        {
            ActivitiesLayout.Children.Add(aiLoadingProgress);
            aiLoadingProgress.IsRunning = true;

            int indx = ActivitiesLayout.Children.IndexOf(btnMore);
            if (indx >= 0)
                ActivitiesLayout.Children.RemoveAt(indx);
            await Task.Delay(300);
            viewModel?.LoadMoreItemsCommand.Execute(viewModel.SearchParams);
        }

        /// <summary>
        /// Tapping is handled in three cases. With an empty selection, the tapped entry becomes the
        /// selection. Tapping an entry that is already selected deselects it, raising
        /// SelectionCleared when nothing is left. Otherwise the entry is added, after the previous
        /// selection is dropped when multiselection is off.
        /// </summary>
        void ActivityEventSelected(object sender, object context)
        {
            View bco = sender as View;
            ItemBaseObject activityItem = context as ItemBaseObject;

            if (bco == null || activityItem == null )
                return;

            // The first selection always raises SelectionChanged with a one-item list.
            if( _selectedViews.Count == 0)
            {
                bco.BackgroundColor = selectedItemColor;
                _selectedViews.Add(bco);
                _selectedItems.Add(activityItem);
                viewModel.AddItem2Selection(activityItem);

                SelectionChanged?.Invoke(this, _selectedItems);
                return;
            }

            if( _selectedViews.IndexOf(bco) >= 0 )
            {
                bco.BackgroundColor = defaultItemColor;
                _selectedViews.Remove(bco);
                _selectedItems.Remove(activityItem);
                viewModel.RemoveItemFromSelection(activityItem);
                if( _selectedViews.Count > 0)
                {
                    SelectionChanged?.Invoke(this, _selectedItems);
                }
                else
                {
                    SelectionCleared?.Invoke(this, new EventArgs());
                }
                return;
            }

            // In single-select mode the previous highlight and the view model's selection are
            // cleared before the new entry is added.
            if( ! IsMultiselection)
            {
                foreach (View ctxBco in _selectedViews)
                    ctxBco.BackgroundColor = defaultItemColor;
                _selectedViews.Clear();
                _selectedItems.Clear();
                viewModel.ClearItemSelection();
            }

            bco.BackgroundColor = selectedItemColor;
            _selectedViews.Add(bco);
            _selectedItems.Add(activityItem);
            viewModel.AddItem2Selection(activityItem);

            SelectionChanged?.Invoke(this, _selectedItems);
        }

        /// <summary>
        /// Visibility is recomputed only after the list has moved at least half its height. With
        /// Height 600, scrolling from 0 to 250 does nothing, and scrolling to 300 recomputes it.
        /// </summary>
        private void ActivitiesView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (Math.Abs(e.ScrollY - LastScrollY) < ActivitiesView.Height / 2)
                return;
            LastScrollY = e.ScrollY;
            SetChildsVisibilaty();
        }

        private void SetChildsVisibilaty()
        {
            // The window runs from one view height above LastScrollY to two heights below it. With
            // LastScrollY 1000 and Height 600 it spans 400 to 2200, so an entry at Y 300 with
            // height 80 ends at 380 and is hidden.
            double vis_Top = LastScrollY - ActivitiesView.Height, vis_Bottom = LastScrollY + 2 * ActivitiesView.Height;
            EventContainerView bco = null;

            foreach (View view in ActivitiesLayout.Children)
            {
                // Only EventContainerView entries are toggled. Captions, chat bubbles, the button
                // and the spinner always stay as they are.
                bco = view as EventContainerView;
                if (bco != null)
                {
                    if (bco.Y + bco.Height < vis_Top || bco.Y > vis_Bottom)
                        bco.Visibilaty = false;
                    else
                        bco.Visibilaty = true;
                }
            }
        }
    }
}
