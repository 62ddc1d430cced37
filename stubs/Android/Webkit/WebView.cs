// Replacement for the Android host (no Android SDK here): android.webkit.WebView. No page is rendered and no script runs:
// the view keeps the address it loads, its JavaScript interfaces and the scripts it is asked to
// run, and lets a host call an interface as page script would.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Java.Interop;

namespace Android.Webkit
{
    public class WebView : Android.Views.ViewGroup
    {
        private const string ScriptScheme = "javascript:";

        private readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();
        private readonly List<string> _scripts = new List<string>();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public IReadOnlyList<string> Scripts => _scripts;

        public void AddJavascriptInterface(Java.Lang.Object obj, string name)
        {
            _interfaces[name] = obj;
        }

        public void RemoveJavascriptInterface(string name)
        {
            _interfaces.Remove(name);
        }

        // A javascript: address runs script on the page and leaves the page where it is.
        public void LoadUrl(string url)
        {
            if (url.StartsWith(ScriptScheme))
            {
                _scripts.Add(url.Substring(ScriptScheme.Length).Trim());
            }
            else
            {
                Url = url;
            }
        }

        // The script's JSON result comes back on the main thread; with no page running the
        // script, it is JSON null.
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            _scripts.Add(script);
            if (resultCallback != null)
            {
                MainLooper.Post(() => resultCallback.OnReceiveValue(new JsonValue("null")));
            }
        }

        // Calls an interface method as page script does: by its exported name, and only when it
        // is marked [JavascriptInterface].
        public void CallJavascriptInterface(string name, string method, params object[] args)
        {
            var target = _interfaces[name];
            var member = target.GetType().GetMethods().Single(m => m.GetCustomAttribute<ExportAttribute>()?.Name == method
                && m.IsDefined(typeof(JavascriptInterfaceAttribute)));
            member.Invoke(target, args);
        }

        private sealed class JsonValue : Java.Lang.Object
        {
            private readonly string _json;

            public JsonValue(string json)
            {
                _json = json;
            }

            public override string ToString()
            {
                return _json;
            }
        }
    }
}
