// Replacement for the Android host (no Android SDK here): Forms' Android activity. LoadApplication makes the application the
// current one and shows its main page; the activity's lifecycle sends the application's start,
// sleep and resume as Forms' Android platform does.
using System;
using System.ComponentModel;
using Android.OS;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private Xamarin.Forms.Application _application;
        private Platform _platform;
        private bool _created;
        private bool _restarting;

        /// <summary>
        /// This is only stored here, whereas Forms' Android activity inflates its toolbar from this
        /// layout.
        /// </summary>
        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        public override void OnBackPressed()
        {
            if (_platform != null && _platform.HandleBackPressed())
            {
                return;
            }
            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            (Device.info as PhoneDeviceInfo)?.Refresh();
            _platform?.Relayout();
        }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            if (!_created)
            {
                throw new InvalidOperationException("Activity OnCreate was not called prior to loading the application. Did you forget a base.OnCreate call?");
            }
            if (_application != null)
            {
                _application.PropertyChanged -= OnApplicationPropertyChanged;
            }
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            application.PropertyChanged += OnApplicationPropertyChanged;
            SetMainPage();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // This only marks the activity as created here, whereas Forms' Android activity also
            // sets up its layout.
            base.OnCreate(savedInstanceState);
            _created = true;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _restarting = true;
        }

        // The first start after OnCreate starts the application; one after a restart resumes it.
        protected override void OnStart()
        {
            base.OnStart();
            if (_restarting)
            {
                _application?.SendResume();
            }
            else
            {
                _application?.SendStart();
            }
            _restarting = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        protected override void OnDestroy()
        {
            if (_application != null)
            {
                _application.PropertyChanged -= OnApplicationPropertyChanged;
            }
            base.OnDestroy();
        }

        internal override void OnWindowAttached()
        {
            _platform?.AttachWindow();
        }

        internal override void OnWindowDetached()
        {
            _platform?.DetachWindow();
        }

        private void SetMainPage()
        {
            if (!Forms.IsInitialized)
            {
                throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before this");
            }
            _platform = _platform ?? new Platform(this);
            _platform.SetPage(_application.MainPage);
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
            {
                SetMainPage();
            }
        }
    }
}
