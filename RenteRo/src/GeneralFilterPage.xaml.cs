/*
 * Lets the user edit an ActivityFilterParameters object on a modal page and hands the same object
 * back when applied. The constructor binds the object, which also builds the extra parameter
 * views, and seeds the date picker limits. The change handlers then keep the minimum and maximum
 * dates and times consistent while the user edits. Apply pops the page and raises InformationReady
 * with the object, which the bindings have edited in place.
 */
using System;
using DataLayer.Helpers;
using Serilog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GeneralFilterPage : ContentPage
	{
		/// <summary>
		/// Raised when Apply closes the page; an emptied filter comes with IsApplied false, so the
		/// caller clears its live filter. Closing via the header icon never raises it.
		/// </summary>
		public event EventHandler<ActivityFilterParameters> InformationReady;

        protected ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

		/// <summary>
		/// The object passed to the constructor, edited through bindings and passed as the same
		/// reference to InformationReady handlers.
		/// </summary>
		ActivityFilterParameters viewModel;

		public GeneralFilterPage(ActivityFilterParameters vmodel)
		{
            try
            {
                InitializeComponent();
                // Assigning BindingContext here triggers OnBindingContextChanged, so the extra
                // parameter views are added during construction.
                BindingContext = viewModel = vmodel;
                // Each picker's limit follows the other picker's date, so the maximum date cannot
                // be set before the minimum date or the reverse.
                dtMax.MinimumDate = viewModel.LowerDate;
                dtMin.MaximumDate = viewModel.UpperDate;
                CustomPeriodSelector.IsVisible = viewModel.SelectedPeriod == PredefinedPeriod.Custom;
            }
            catch (Exception ex)
            {
                this.Logger.Error(ex, "initializing GeneralFilterPage");
            }
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ActivityFilterParameters p)
            {
                foreach (var item in p.AdditionalParams)
                {
                    // Text-valued parameters get a free-text view, parameters with a ParamValues
                    // list get a picker, and any other parameter gets no view.
                    if (item.ParamValue is string)
                    {
                        ExtraParams.Children.Add(new TextParamView { BindingContext = item });
                    }
                    else if (item.ParamValues != null)
                    {
                        ExtraParams.Children.Add(new PickerParamView(item));
                    }
                }    
            }
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            var isEmptyFilter = viewModel.IsEmpty;
            viewModel.IsApplied = !isEmptyFilter;
            await Navigation.PopModalAsync(false);
            // Raised after the modal has been popped, so handlers run once this page is already
            // closed.
            this.InformationReady?.Invoke(this, this.viewModel);
		}

		void OnCloseButtonClicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync(false);
		}

        void upperTime_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Times are only compared when both dates are the same day; for example, lower 10:00
            // and upper 09:00 on one day resets upper to 10:00.
            if (e.PropertyName == nameof(upperTime.Time) && viewModel.UpperDate == viewModel.LowerDate && viewModel.UpperTime < viewModel.LowerTime)
            {
                this.DisplayAlert("incorrect period", "max time can't be less than min time", "cancel");
                viewModel.UpperTime = viewModel.LowerTime;
            }
        }

        void lowerTime_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(lowerTime.Time) && viewModel.UpperDate == viewModel.LowerDate && viewModel.UpperTime < viewModel.LowerTime)
            {
                this.DisplayAlert("incorrect period", "min time can't be greater than max time", "cancel");
                viewModel.LowerTime = viewModel.UpperTime;
            }
        }

        void Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Uses the same rule as the constructor, showing the custom period block only while
            // Custom is selected.
            this.CustomPeriodSelector.IsVisible = this.viewModel.SelectedPeriod == PredefinedPeriod.Custom;
        }

        void dtMin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(dtMin.Date))
            {
                // Moving the lower date moves the max picker's earliest allowed date with it.
                dtMax.MinimumDate = this.viewModel.LowerDate;
            }
        }

        void dtMax_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(dtMax.Date))
            {
                dtMin.MaximumDate = this.viewModel.UpperDate;
            }
        }
    }
}
