/*
 * Carries values out of the Android WebView back to managed code. JSCallback turns a script result
 * into a string for an Action. JSBridge is the object page scripts see, and it forwards each
 * exported call to the matching HybridWebView method.
 */
using Android.Webkit;
using Java.Interop;
using System;
using Android.Runtime;

using Xamarin.Forms;

namespace RenteRo.Droid
{
    public class JSCallback : Java.Lang.Object, IValueCallback
    {
        Action<string> _action;
        public JSCallback(Action<string> action)
        {
            _action = action;
        }
        public void OnReceiveValue(Java.Lang.Object value)
        {
            // The reply arrives as a Java object, and its string form is passed on; for
            // EvaluateJavascript this is JSON text.
            _action(value.ToString());
        }
    }

    public class JSBridge: Java.Lang.Object
    {
        /// <summary>
        /// Held weakly so that the bridge, which the WebView keeps, does not keep the element
        /// alive. Once the element is collected, calls are dropped.
        /// </summary>
        readonly WeakReference<HybridWebView> hybridWebView;

        public JSBridge(HybridWebView hybridView)
        {
            hybridWebView = new WeakReference<HybridWebView>(hybridView);
        }

        /// <summary>
        /// JavascriptInterface makes the method callable from page scripts, and Export fixes the
        /// name they use, as in &lt;bridge name&gt;.invokeAction(data). Android runs such calls on
        /// a thread of its own, not on the UI thread.
        /// </summary>
        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            HybridWebView hybridView;
            if (hybridWebView != null && hybridWebView.TryGetTarget(out hybridView))
            {
                hybridView.InvokeAction(data);
            }
        }
        [JavascriptInterface]
        [Export("invokeOnLoadAction")]
        public void InvokeOnLoadAction(string data)
        {
            HybridWebView hybridView;
            if (hybridWebView != null && hybridWebView.TryGetTarget(out hybridView))
            {
                hybridView.InvokeOnLoadAction(data);
            }
        }

        [JavascriptInterface]
        [Export("invokeOnErrorAction")]
        public void InvokeOnErrorAction(string data)
        {
            HybridWebView hybridView;
            if (hybridWebView != null && hybridWebView.TryGetTarget(out hybridView))
            {
                hybridView.InvokeOnErrorAction(data);
            }
        }

        [JavascriptInterface]
        [Export("invokeOnItemSelectedAction")]
        public void InvokeOnItemSelectedAction(string data)
        {
            HybridWebView hybridView;
            if (hybridWebView != null && hybridWebView.TryGetTarget(out hybridView))
            {
                hybridView.InvokeOnItemSelectedAction(data);
            }
        }

        [JavascriptInterface]
        [Export("invokeOnItemCopyAction")]
        public void InvokeOnItemCopyAction(string data)
        {
            HybridWebView hybridView;
            if (hybridWebView != null && hybridWebView.TryGetTarget(out hybridView))
            {
                hybridView.InvokeOnItemCopyAction(data);
            }
        }
    }
}
