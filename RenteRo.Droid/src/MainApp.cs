/*
 * Keeps a reference to the activity now in the foreground, exposed as CurrentActivity. The app
 * registers itself for activity lifecycle callbacks in OnCreate. Resuming an activity sets the
 * reference, and pausing or destroying that activity clears it.
 */
using Android.App;
using Android.OS;
using Android.Runtime;

namespace RenteRo.Droid
{
    [Application(LargeHeap = true)]
    public class MainApp : Application, Application.IActivityLifecycleCallbacks
    {
        public MainApp() { }

        /// <summary>
        /// Xamarin.Android needs this constructor to wrap an existing Java instance of this class.
        /// </summary>
        protected MainApp(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Activity CurrentActivity { get; private set; }
        
        private void clearActivityReferences(Activity activity)
        {
            // Clears the reference only for the same activity, so when activity A is destroyed
            // after activity B resumes, B stays current.
            if (activity.Equals(this.CurrentActivity))
                this.CurrentActivity = null;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }

        public void OnActivityDestroyed(Activity activity)
        {
            this.clearActivityReferences(activity);
        }

        public void OnActivityPaused(Activity activity)
        {
            this.clearActivityReferences(activity);
        }

        public void OnActivityResumed(Activity activity)
        {
            this.CurrentActivity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityStarted(Activity activity) { }

        public void OnActivityStopped(Activity activity) { }


        public override void OnCreate()
        {
            base.OnCreate();
            this.RegisterActivityLifecycleCallbacks(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
        }
    }
}
