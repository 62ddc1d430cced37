/*
 * Backs the shared HybridWebView element with an Android WebView and links the two in both
 * directions. When an element is attached, the renderer registers itself as the element's script
 * runner and exposes a JSBridge object to page scripts under the element's bridge name. It then
 * loads the element's page from the bundled assets, and detaching an element undoes these steps.
 * Scripts reach the page either fire-and-forget, through LoadUrl with a javascript: URL, or
 * through EvaluateJScript, whose task completes when the page replies.
 */
using System;
using System.Threading.Tasks;
using Android.Annotation;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Android.Runtime;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RenteRo.HybridWebView), typeof(RenteRo.Droid.HybridWebViewRenderer))]

namespace RenteRo.Droid
{
    public class HybridWebViewRenderer : ViewRenderer<HybridWebView, global::Android.Webkit.WebView>, IJavaScriptExecutable
    {
        /// <summary>
        /// Holds the error handler of the latest EvaluateJScript call. There is only one slot, so a
        /// newer call replaces the handler of an older call that is still pending.
        /// </summary>
        private System.Action<string> onErrorAction = null;

        public HybridWebViewRenderer(Context context): base(context)
        {
        }

        protected virtual Java.Lang.Object ProduceJavaScriptInterface()
        {
            if (this.Element == null)
            {
                throw new ArgumentNullException("Element", "Unable to create javascript bridge. Make sure that ProduceJavaScriptInterface() is called when Element is defined");
            }

            return new JSBridge(this.Element);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);

            // The native WebView is made once and reused when the element changes. JavaScript must
            // be enabled for the bridge and the scripts to work.
            if (Control == null)
            {
                var webView = new global::Android.Webkit.WebView(Context);
                webView.Settings.JavaScriptEnabled = true;
                SetNativeControl(webView);
            }

            if (e.OldElement != null)
            {
                Control.RemoveJavascriptInterface(e.OldElement.JSBridgeName);
                e.OldElement.OnScriptExecute -= OnScriptExecute;
                e.OldElement.Cleanup();
            }

            if (e.NewElement != null)
            {
                e.NewElement.SetUpJSProvider(this);

                Control.AddJavascriptInterface(ProduceJavaScriptInterface(), Element.JSBridgeName);

                if (!string.IsNullOrEmpty(Element.Uri))
                    Control.LoadUrl($"file:///android_asset/Content/{Element.Uri}");
                Element.OnScriptExecute += OnScriptExecute;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == HybridWebView.UriProperty.PropertyName)
            {
                Control.LoadUrl($"file:///android_asset/Content/{Element.Uri}");
            }
        }

        private void OnScriptExecute(object sender, string script)
        {
            if (Control != null)
                Control.LoadUrl($"javascript: {script}");
        }

        public void ExecuteJScript(string script)
        {
            if (Control != null)
            {
                Control.LoadUrl($"javascript: {script}");
            }
        }

        public Task<String> EvaluateJScript(string script)
        {
            TaskCompletionSource<string> completionSource = new TaskCompletionSource<string>();
            // With no WebView yet, the task completes at once with the text "null" and the script
            // is not run.
            if (Control == null)
            {
                completionSource.SetResult("null");
                return completionSource.Task;
            }
            try
            {
                onErrorAction = (e) =>
                {
                    completionSource.TrySetCanceled();
                };
                // The error handler is cleared when the result arrives, which may follow an error.
                var cbk = new JSCallback((e) =>
                {
                    onErrorAction = null;
                    completionSource.TrySetResult(e);
                });


                Control.EvaluateJavascript(script, cbk);
            }
            catch ( Exception ex )
            {
                completionSource.SetException(ex);
            }
            return completionSource.Task;
        }

        /// <summary>
        /// Cancels the pending EvaluateJScript task, if there is one. TrySetCanceled leaves a task
        /// that already has its result unchanged.
        /// </summary>
        public void InvokeOnErrorAction(string data)
        {
            onErrorAction?.Invoke(data);
        }

    }
}
