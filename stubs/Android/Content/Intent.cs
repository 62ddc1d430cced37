// Replacement for the Android host (no Android SDK here): android.content.Intent: action, flags, component, data, type and extras.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
            Component = new ComponentName(packageContext.PackageName, ActivityThread.JavaName(type));
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Component = o.Component;
            ComponentType = o.ComponentType;
            Flags = o.Flags;
            Data = o.Data;
            Type = o.Type;
            Package = o.Package;
            Selector = o.Selector;
            _extras = new Dictionary<string, object>(o._extras);
        }

        public string Action { get; private set; }

        public ComponentName Component { get; }

        // The class behind Component, used to create the component.
        internal System.Type ComponentType { get; }

        public ActivityFlags Flags { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public Intent Selector { get; set; }

        /// <summary>
        /// This is a live read-only view and is never null here, whereas Android's Extras gives
        /// null when no extra is set and a copy otherwise.
        /// </summary>
        public IReadOnlyDictionary<string, object> Extras => _extras;

        public static Intent CreateChooser(Intent target, string title)
        {
            // Only the target and title are set here, whereas Android's CreateChooser also carries
            // the target's URI permission grant flags and clip data over to the chooser.
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetType(string type)
        {
            // Data is kept here, whereas Android's SetType also clears any data set before.
            Type = type;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            // Type is kept here, whereas Android's SetData also clears any type set before.
            Data = data;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            _extras[name] = value?.ToList();
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value)
        {
            _extras[name] = value?.ToList();
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _extras.TryGetValue(name, out object value) ? value as string : null;
        }

        public IList<string> GetStringArrayListExtra(string name)
        {
            return _extras.TryGetValue(name, out object value) ? value as IList<string> : null;
        }

        // Two intents match as Android matches them for PendingIntents: extras do not count.
        internal bool FilterEquals(Intent other)
        {
            return other != null && other.Action == Action && Equals(other.Component, Component)
                && Equals(other.Data, Data) && other.Type == Type && other.Package == Package;
        }

        internal void ReplaceExtras(Intent from)
        {
            _extras.Clear();
            foreach (var pair in from._extras)
            {
                _extras[pair.Key] = pair.Value;
            }
        }

        public override string ToString()
        {
            return $"Intent {{ act={Action} dat={Data} flg=0x{(int)Flags:x} cmp={Component?.PackageName}/{Component?.ClassName} }}";
        }
    }
}
