/*
 * Shows the notifications of a shared view model as a stack of tappable, optionally dismissable
 * templates, and sizes its own height to fit them through AbsoluteLayout bounds. The constructor
 * subscribes to the view model's ItemsLoaded event. Each firing, or a call to Refresh, disposes
 * the old templates, builds new ones and then recomputes the height. A tap or dismiss resets that
 * notification through the view model's command, and a tap also opens the notifications page.
 * Dispose detaches the event so the view model no longer holds a reference to this view.
 */
using System;
using DataLayer.Helpers;
using DataLayer.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BriefNotificationView : Xamarin.Forms.ContentView, IDisposable
	{
		private BriefNotificationViewModel viewModel;

		private bool is_inside_absolute_layout = false;

		string _title = string.Empty;

		public BriefNotificationView()
		{
			InitializeComponent();

			// Every view gets the same instance, so they all share one notification list and one
			// Title.
			viewModel = BriefNotificationViewModel.GlobalInstance;
			viewModel.ItemsLoaded += ViewModel_ItemsLoaded;
		}

		public void Dispose()
		{
			viewModel.ItemsLoaded -= ViewModel_ItemsLoaded;

			foreach (View child in NotificationContainer.Children)
			{
				if (child is ActiveNotificationTemplate)
				{
					(child as ActiveNotificationTemplate).NotificationTaped -= Template_NotificationTaped;
					(child as ActiveNotificationTemplate).NotificationDismissed -= Template_NotificationDismissed;
					(child as ActiveNotificationTemplate).Dispose();
				}
			}

			// Handlers are detached before clearing so that disposed templates cannot call back
			// into this view.
			NotificationContainer.Children.Clear();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();

			if (this.Parent is AbsoluteLayout)
			{
				is_inside_absolute_layout = true;
				// Position and width stay proportional, while InvalidateMeasure sets the height in
				// absolute units.
				AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				// The title is stored locally for the getter and also pushed to the shared view
				// model.
				viewModel.Title = _title = value;
			}
		}

		public void Refresh()
		{
			// Calls the handler directly, so the list is rebuilt without waiting for the view
			// model to raise ItemsLoaded.
			ViewModel_ItemsLoaded(viewModel, new EventArgs());
		}

		private void ViewModel_ItemsLoaded(object sender, EventArgs e)
		{
			try
			{
				foreach (View child in NotificationContainer.Children)
				{
					if (child is ActiveNotificationTemplate)
					{
						(child as ActiveNotificationTemplate).NotificationTaped -= Template_NotificationTaped;
						(child as ActiveNotificationTemplate).NotificationDismissed -= Template_NotificationDismissed;
						(child as ActiveNotificationTemplate).Dispose();
					}
				}

				NotificationContainer.Children.Clear();

				foreach (NotificationObject notification in viewModel.NotificationsArray)
				{
					// Only System items with category 102 or lower are hidden. For example, a
					// System item with category 102 is skipped, while one with category 103 is
					// shown.
					if (notification.Category > 102 || notification.Type != NotificationType.System)
					{
						var template = new ActiveNotificationTemplate(notification);

						// Only dismissable notifications get a dismiss handler, but every template
						// gets a tap handler.
						if (notification.CanDismiss)
						{
							template.NotificationDismissed += Template_NotificationDismissed;
						}

						template.NotificationTaped += Template_NotificationTaped;

						NotificationContainer.Children.Add(template);

						// Uses the container's width with unbounded height, so each template can
						// report the height it needs.
						template.Measure(NotificationContainer.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);
					}
				}

				this.InvalidateMeasure();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown. If no logger is registered, the error passes
				// silently.
				DependencyService.Get<ILogProvider>()?.GetLogger().Error(ex, "Showing the notifications failed");
			}
		}

		private void Template_NotificationDismissed(object sender, int id)
		{
			viewModel.ResetActiveNotificationCommand.Execute(id);
		}

		private void Template_NotificationTaped(object sender, int id)
		{
			viewModel.ResetActiveNotificationCommand.Execute(id);
			Navigation.PushAsync(new NotificationsPage());
		}

		protected override void OnChildMeasureInvalidated()
		{
			base.OnChildMeasureInvalidated();
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			bool invalidate = false;

			// Width is compared before the base call updates the layout. A new width can re-wrap
			// content, so the height must be measured again.
			if (Content.Width != width)
				invalidate = true;

			base.OnSizeAllocated(width, height);

			if (invalidate)
			{
				this.InvalidateMeasure();
			}
		}

		protected override void InvalidateLayout()
		{
			base.InvalidateLayout();
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);
		}

		protected override void InvalidateMeasure()
		{
			base.InvalidateMeasure();

			if (NotificationContainer.Children.Count > 0)
			{
				SizeRequest size = NotificationContainer.Measure(Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);

				// The measured height is floored and raised to the minimum. For example, 87.6
				// becomes 87, and with a minimum of 100 it becomes 100.
				double height = Math.Floor(size.Request.Height);

				if (height < MinimumHeightRequest)
				{
					height = MinimumHeightRequest;
				}

				// Only the height is replaced, so the existing position and width bounds are kept.
				Rectangle rect = AbsoluteLayout.GetLayoutBounds(this);
				rect.Height = height;

				AbsoluteLayout.SetLayoutBounds(this, rect);
			}
			else
			{
				Rectangle rect = AbsoluteLayout.GetLayoutBounds(this);
				// With no notifications the view collapses to zero height.
				rect.Height = 0;

				AbsoluteLayout.SetLayoutBounds(this, rect);
			}
		}

		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			return base.OnMeasure(widthConstraint, heightConstraint);
		}
	}
}
