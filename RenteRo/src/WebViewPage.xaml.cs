/*
 * Shows a web address in the page's Browser view and, when asked, adds a support menu of secondary
 * toolbar items. The menu's actions either post an update-check message, load a request form into
 * the same Browser, or build a bug report. The hardware back button walks the Browser's history
 * before leaving the page, and the notification panel is refreshed whenever the page appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataLayer.Helpers;
using RenteRo.Resx;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage, IDisposable
    {
        public WebViewPage(string url, bool hasSupportMenu = false)
        {
            InitializeComponent();
            // Without the support menu the page gets no toolbar items at all.
            if (hasSupportMenu)
            {
                this.ToolbarItems.Add(new ToolbarItem()
                {
                    Text = AppResources._StringCheckForUpdate,
                    Order = ToolbarItemOrder.Secondary,
                    Command = new Command(() =>
                    {
                        // Only posts a message under the version-check name; whoever has
                        // subscribed to it does the actual check.
                        MessagingCenter.Send(new MessagingCenterAlert
                        {
                            Title = AppResources._constUserRequest,
                        }, AppResources._constNeedVersionCheck);
                    })
                });                
                this.ToolbarItems.Add(new ToolbarItem()
                {
                    Text = AppResources.SubmitRequest,
                    Order = ToolbarItemOrder.Secondary,
                    Command = new Command(() =>
                    {
                        // Replaces the current page in the same Browser, so the back button can
                        // return to the earlier page.
                        var source = new UrlWebViewSource() { Url = AppResources._urlSubmitRequest };
                        Browser.Source = source;
                    })
                });
                this.ToolbarItems.Add(new ToolbarItem()
                {
                    Text = AppResources.BugReportSendAction,
                    Order = ToolbarItemOrder.Secondary,
                    Command = new Command(() =>
                    {
                        BugReportMaker.CreateReport();
                    })
                });
            }
            var source = new UrlWebViewSource();
            source.Url = url;
            Browser.Source = source;
        }

        public void Dispose()
        {
            NotificationPannel.Dispose();     
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NotificationPannel.Refresh();
        }

        protected override bool OnBackButtonPressed()
        {
            if (Browser.CanGoBack)
            {
                Browser.GoBack();
                // Returning true consumes the back press, so the page stays open while web history
                // remains.
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private void SendBugReport()
        {
        }
    }
}
