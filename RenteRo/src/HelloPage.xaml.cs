/*
 * Runs a swipeable walkthrough. Its view model gets two callbacks: one moves to the next page, or
 * from the last page opens the install type page modally with the stored installation state; the
 * other pops the current modal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xtension.Markup;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelloPage : CarouselPage
    {
        private InstallationState instState;
        public HelloPage(InstallationState inst_state)
        {
            // Kept only so the last step can hand it to the install type page.
            instState = inst_state;
            InitializeComponent();
            BindingContext = new WalkthroughViewModel(Close, GoToStep); 
        }

        private async System.Threading.Tasks.Task GoToStep()
        {
            int currentIndex = this.Children.IndexOf(CurrentPage);
            int nextIndex = 0;

            // With three children, indexes 0 and 1 advance a page, while index 2 pushes the next
            // page.
            if (currentIndex < this.Children.Count - 1)
            {
                nextIndex = currentIndex + 1; 
                CurrentPage = this.Children[nextIndex];
            }
            else
            {
                await Navigation.PushModalAsync(new InstallTypePage(instState));
            }
        }

        private async System.Threading.Tasks.Task Close()
        {
            await Navigation.PopModalAsync();
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so the hardware back button does not leave this
            // page.
            return true;
        }
    }
}
