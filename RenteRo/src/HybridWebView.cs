using System;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A web view over a page of the app's content (Uri is its name there) that talks with the
    /// page's script: ExecuteScript sends script to the page, and the page calls back through the
    /// object named JSBridgeName (invokeAction, invokeOnLoadAction, invokeOnErrorAction,
    /// invokeOnItemSelectedAction, invokeOnItemCopyAction), each raising its event here. The
    /// platform's renderer shows the page, runs the scripts and forwards the calls.
    /// </summary>
    public class HybridWebView : View
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView));

        private IJavaScriptExecutable _jsProvider;

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        /// <summary>
        /// Name of the page's global object that calls back into the app.
        /// </summary>
        public string JSBridgeName => "jsBridge";

        /// <summary>
        /// Script for the renderer to run in the page.
        /// </summary>
        public event EventHandler<string> OnScriptExecute;

        // The page's calls, with the text it passed. They come on the platform's script thread.
        public event EventHandler<string> OnAction;
        public event EventHandler<string> OnLoad;
        public event EventHandler<string> OnError;
        public event EventHandler<string> OnItemSelected;
        public event EventHandler<string> OnItemCopy;

        public void ExecuteScript(string script)
        {
            OnScriptExecute?.Invoke(this, script);
        }

        public void SetUpJSProvider(IJavaScriptExecutable provider)
        {
            _jsProvider = provider;
        }

        /// <summary>
        /// The renderer lets go of the view.
        /// </summary>
        public void Cleanup()
        {
            _jsProvider = null;
        }

        public void InvokeAction(string data)
        {
            OnAction?.Invoke(this, data);
        }

        public void InvokeOnLoadAction(string data)
        {
            OnLoad?.Invoke(this, data);
        }

        public void InvokeOnErrorAction(string data)
        {
            _jsProvider?.InvokeOnErrorAction(data);
            OnError?.Invoke(this, data);
        }

        public void InvokeOnItemSelectedAction(string data)
        {
            OnItemSelected?.Invoke(this, data);
        }

        public void InvokeOnItemCopyAction(string data)
        {
            OnItemCopy?.Invoke(this, data);
        }
    }
}
