/*
 * Shows a notifications list bound to a FullNotificationsViewModel and asks that view model to
 * load its notifications the first time the page appears. The list event handlers only write
 * tab-indented lines to the trace output and change no state.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and read by OnAppearing to run the load command.
        /// </summary>
        FullNotificationsViewModel viewModel;
        /// <summary>
        /// Stays false until the first OnAppearing, then stays true for the page's lifetime.
        /// </summary>
        bool isInit = false;
        public NotificationsPage()
        {
            InitializeComponent();

            // The field and the BindingContext hold the same instance, so items loaded through the
            // command are what the bindings show.
            BindingContext = viewModel = new FullNotificationsViewModel();
            viewModel.Title = "Notifications Page";
        }


        /// <summary>
        /// e.ItemIndex is the item's position in the list, written as a number.
        /// </summary>
        private void MyList_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            Trace.WriteLine(String.Format("\tItemDisappearing {0}", e.ItemIndex));
        }

        private void MyList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            Trace.WriteLine(String.Format("\tItemAppearing {0}", e.ItemIndex));
        }

        private void MyList_DescendantRemoved(object sender, ElementEventArgs e)
        {
            Trace.WriteLine(String.Format("\tDescendantRemoved {0} {1}", e.Element.GetType(), e.Element.Id));
        }

        private void MyList_DescendantAdded(object sender, ElementEventArgs e)
        {
            Trace.WriteLine(String.Format("\tDescendantAdded {0} {1}", e.Element.GetType(), e.Element.Id));
        }

        private void MyList_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Trace.WriteLine("\tPropertyChanged " + e.PropertyName);
        }

        private void MyList_ChildrenReordered(object sender, EventArgs e)
        {
            Trace.WriteLine("\tChildrenReordered");
        }

        private void MyList_ChildRemoved(object sender, ElementEventArgs e)
        {
            Trace.WriteLine(String.Format("\tChildRemoved {0} {1}", e.Element.GetType(), e.Element.Id));
        }

        private void MyList_ChildAdded(object sender, ElementEventArgs e)
        {
            Trace.WriteLine(String.Format("\tChildAdded {0} {1}", e.Element.GetType(), e.Element.Id));
        }

        private void MyList_BindingContextChanged(object sender, EventArgs e)
        {
            Trace.WriteLine("\tBindingContextChanged");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing can run again each time the page becomes visible. The flag makes the
            // load run only on the first call, so later appearances keep the items already loaded.
            if (isInit)
            {
                return;
            }
            isInit = true;
            viewModel.LoadNotificationsCommand.Execute(null);
        }
    }
}
