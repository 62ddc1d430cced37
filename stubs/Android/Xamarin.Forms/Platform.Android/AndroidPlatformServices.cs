// Replacement for the Android host (no Android SDK here): the platform services of Forms' Android platform. Work for the
// main thread goes to MainLooper; native sizes are estimated plainly from text and font size,
// since nothing is drawn.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private const double CharWidthPerFontSize = 0.55;
        private const double LineHeightPerFontSize = 1.3;
        private const double TouchTarget = 48;

        private static readonly HttpClient s_http = new HttpClient();

        public bool IsInvokeRequired => !MainLooper.IsMainThread;

        /// <summary>
        /// This is always Light here, whereas Forms' Android platform reads the device's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            MainLooper.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new MainLooperTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return ActivityThread.Assemblies;
        }

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public string GetMD5Hash(string input)
        {
            return GetHash(input);
        }

        // Font sizes in dp, as Android's text appearances give them.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // The targetElementType and useOldSizes arguments are ignored here, whereas Forms'
            // Android platform takes useOldSizes into account.
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // This is always Color.Default here, whereas Forms' Android platform maps known names
            // to Android system colors.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // This throws here, whereas Forms' Android platform returns an isolated store for the
            // app.
            throw new NotSupportedException("Isolated storage is not available.");
        }

        public void OpenUriAction(Uri uri)
        {
            ActivityThread.OpenUri(uri);
        }

        // The callback runs on the main thread after each interval until it answers false.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                {
                    MainLooper.PostDelayed(Tick, interval);
                }
            }
            MainLooper.PostDelayed(Tick, interval);
        }

        public void QuitApplication()
        {
            global::Android.Util.Log.Warn("Xamarin.Forms", "Platform doesn't implement QuitApp");
        }

        // Text takes about 0.55 em a character and 1.3 em a line, wrapped at the width it is
        // given; controls other than labels are at least a touch target high.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Nothing native is measured here. For example, a Button reading "Hello" at size 14
            // with no width limit is 5 × 7.7 = 38.5 plus 28 = 66.5 wide and 48 high, because its
            // 18.2 line is raised to the touch target.
            double fontSize = view is IFontElement font ? font.FontSize : 14;
            if (fontSize <= 0)
            {
                fontSize = 14;
            }
            string text = TextOf(view);
            double charWidth = fontSize * CharWidthPerFontSize;
            double lineHeight = fontSize * LineHeightPerFontSize;
            double width = 0;
            int lines = 0;
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                double lineWidth = line.Length * charWidth;
                int wrapped = double.IsInfinity(widthConstraint) || widthConstraint <= 0 || lineWidth <= widthConstraint
                    ? 1
                    : (int)Math.Ceiling(lineWidth / widthConstraint);
                lines += wrapped;
                width = Math.Max(width, wrapped > 1 ? widthConstraint : lineWidth);
            }
            double height = lines * lineHeight;
            if (!(view is Label))
            {
                width = text == null ? TouchTarget : width + fontSize * 2;
                height = Math.Max(height, TouchTarget);
            }
            if (!double.IsInfinity(widthConstraint))
            {
                width = Math.Min(width, widthConstraint);
            }
            if (!double.IsInfinity(heightConstraint))
            {
                height = Math.Min(height, heightConstraint);
            }
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, charWidth), Math.Min(height, lineHeight)));
        }

        private static string TextOf(VisualElement view)
        {
            switch (view)
            {
                case Label label:
                    return label.FormattedText?.ToString() ?? label.Text ?? string.Empty;
                case Button button:
                    return button.Text;
                case InputView input:
                    return string.IsNullOrEmpty(input.Text) ? input.Placeholder : input.Text;
                case Picker picker:
                    return picker.SelectedItem?.ToString() ?? picker.Title;
                case DatePicker datePicker:
                    return datePicker.Date.ToString(datePicker.Format);
                case TimePicker timePicker:
                    return DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format);
                default:
                    return null;
            }
        }
    }
}
