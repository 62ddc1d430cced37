/*
 * Android side of IShareable, registered with the Xamarin.Forms DependencyService through the
 * assembly attribute. Each method builds an intent and starts it from the application context.
 * Because that context is not an activity, every started intent carries NewTask. File paths become
 * content URIs through FileProvider, with URI read permission flags added. Every method catches
 * and discards all exceptions, so callers get no signal of failure.
 */
using DataLayer.Helpers;
using System;
using Android.Content;
using Android.Net;
using Android.Support.V4.Content;
using Java.IO;
using Android.OS;
using Android.Widget;
using RenteRo.Resx;

[assembly: Xamarin.Forms.Dependency(typeof(RenteRo.Droid.ShareIntent))]

namespace RenteRo.Droid
{

    public class ShareIntent : IShareable
    {
        /// <summary>
        /// This authority must match the provider declared for the app. GetUriForFile throws for a
        /// file outside that provider's configured paths.
        /// </summary>
        private const string FILE_PROVIDER_NAME = "hw.viewer.fileprovider";

        private static Context AppContext => Android.App.Application.Context;

        public void OpenShareIntent(string title, string fileToShare, string mime)
        {
            // A missing title or path returns without doing anything.
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(fileToShare)) return;
            try
            {
                Android.Net.Uri uri = FileProvider.GetUriForFile(AppContext, FILE_PROVIDER_NAME, new Java.IO.File(fileToShare));

                var i = new Intent(Intent.ActionSend);

                if (!String.IsNullOrEmpty(mime))
                {
                    if (mime.StartsWith("image"))
                    {
                        i.SetType("image/*");
                    }
                    else if (mime.StartsWith("audio"))
                    {
                        i.SetType("audio/*");
                    }
                }

                i.PutExtra(Intent.ExtraStream, uri);
                // Lets the app picked from the chooser read the content URI.
                i.AddFlags(ActivityFlags.GrantReadUriPermission);
                // CreateChooser shows the picker with the given title each time. NewTask goes on
                // the chooser intent because it is the one being started.
                AppContext.StartActivity(Intent.CreateChooser(i, title).AddFlags(ActivityFlags.NewTask));
            }
            catch (Exception)
            {
            }
        }

        public void OpenEmailIntent(string emailbox, string subject, string text, string attachment = null)
        {
            try
            {
                // The mailto selector limits the choice of apps to e-mail handlers, while the
                // ACTION_SEND intent carries the extras and the attachment.
                Intent selectorIntent = new Intent(Intent.ActionSendto);
                selectorIntent.SetData(Android.Net.Uri.Parse("mailto:"));

                Intent intent = new Intent(Intent.ActionSend);
                intent.Selector = selectorIntent;

                // ExtraEmail takes an array of addresses, so the single address is wrapped in one.
                intent.PutExtra(Intent.ExtraEmail, new string[] { emailbox })
                      .PutExtra(Intent.ExtraSubject, subject)
                      .PutExtra(Intent.ExtraText, text)
                      .AddFlags(ActivityFlags.GrantReadUriPermission)
                      .AddFlags(ActivityFlags.GrantWriteUriPermission)
                      .AddFlags(ActivityFlags.NewTask);
                // Without an attachment path, the e-mail opens with no stream extra.
                if (!string.IsNullOrEmpty(attachment))
                {
                    Android.Net.Uri attachmentUri = FileProvider.GetUriForFile(AppContext, FILE_PROVIDER_NAME, new Java.IO.File(attachment));
                    intent.PutExtra(Intent.ExtraStream, attachmentUri);
                }

                AppContext.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each path in attachments becomes a content URI; one bad path throws and no e-mail opens.
        /// The URIs go as a list, which SEND_MULTIPLE carries.
        /// </summary>
        public void OpenEmailIntentWithAttachments(string emailbox, string subject, string text, string[] attachments = null)
        {
            try
            {
                Intent selectorIntent = new Intent(Intent.ActionSendto);
                selectorIntent.SetData(Android.Net.Uri.Parse("mailto:"));

                Intent intent = new Intent(Intent.ActionSendMultiple);
                intent.Selector = selectorIntent;

                intent.PutExtra(Intent.ExtraEmail, new string[] { emailbox })
                      .PutExtra(Intent.ExtraSubject, subject)
                      .PutExtra(Intent.ExtraText, text)
                      .AddFlags(ActivityFlags.GrantReadUriPermission)
                      .AddFlags(ActivityFlags.GrantWriteUriPermission)
                      .AddFlags(ActivityFlags.NewTask);
                // A null array adds no stream extra. An empty array adds an empty list.
                if (attachments != null)
                {
                    System.Collections.Generic.IList<IParcelable> uris = new System.Collections.Generic.List<IParcelable>();
                    foreach (var att in attachments)
                    {
                        uris.Add(FileProvider.GetUriForFile(AppContext, FILE_PROVIDER_NAME, new Java.IO.File(att)));
                    }
                    intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
                }

                AppContext.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void CopyToClipboard(string text)
        {
            try
            {
                var clipboardManager = (ClipboardManager)AppContext.GetSystemService(Context.ClipboardService);
                // The clip label is the brand app name. The toast text is a fixed English string.
                var clipdata = ClipData.NewPlainText(AppResources._BrandAppName, text);
                clipboardManager.PrimaryClip = clipdata;
                Toast.MakeText(AppContext, "Saved to clipboard", ToastLength.Short).Show();
            }
            catch (Exception)
            {
            }
        }

        public void OpenAppSource(string apptitle, string package)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView);
                // With a package name, the Play Store details page for that package opens, for
                // example details?id=x.y for "x.y". Without one, a store search for apptitle
                // opens.
                if (!string.IsNullOrEmpty(package))
                    intent.SetData(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + package));
                else
                    intent.SetData(Android.Net.Uri.Parse("http://play.google.com/store/search?q=" + apptitle + "&c=apps"));
                // SetPackage limits the target to the Play Store app. If no app handles the
                // intent, StartActivity throws, and the catch discards the exception.
                intent.SetPackage("com.android.vending")
                                      .AddFlags(ActivityFlags.NewTask);
                AppContext.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }
    }
}
