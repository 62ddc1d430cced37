/*
 * Base page model that logs each page appearing and disappearing and, while the page is shown,
 * passes "DIALOG_DONE" messages to DialogMessage.DialogDone.
 */
using DataLayer.Models;
using Serilog;
using System;
using Xamarin.Forms;

namespace RenteRo.PageModels
{
    public abstract class NotificationBasePageModel : PageModelBase
    {
        /// <summary>
        /// The frame is looked up by name on each access and is null without a page.
        /// </summary>
        protected Frame MainFrame => Page?.FindByName<Frame>("MainFrame");

        protected virtual void OnDisappearing()
        {
            Log.ForContext<NotificationBasePageModel>().Information("{Name} disappear", GetType().Name);
            MessagingCenter.Unsubscribe<Page, DialogMessage.MessageArgs>(this, "DIALOG_DONE");
        }

        protected virtual void OnAppearing()
        {
            Log.ForContext<NotificationBasePageModel>().Information("{Name} appear", GetType().Name);
            MessagingCenter.Subscribe<Page, DialogMessage.MessageArgs>(this, "DIALOG_DONE", (p, args) =>
            {
                // A sender that is not a ContentPage arrives as null.
                _ = DialogMessage.DialogDone(p as ContentPage, args);
            });
        }
    }
}
