// Replacement for the Android host (no Android SDK here): android.app.Activity. ActivityThread creates activities and drives
// their lifecycle; the base lifecycle methods report to the application's lifecycle callbacks.
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        internal enum LifecycleState
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        public Activity()
        {
        }

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        public Application Application => ActivityThread.Application;

        internal LifecycleState State { get; private set; }

        internal bool IsWindowAttached { get; private set; }

        // The activity that waits for this one's result, with its request code.
        internal Activity ResultTo { get; set; }

        internal int RequestCode { get; set; }

        /// <summary>
        /// Nothing in this stub sets ResultCode or ResultData, so they stay Canceled and null. On
        /// Android, setResult changes them.
        /// </summary>
        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        public override void StartActivity(Intent intent)
        {
            ActivityThread.StartActivity(intent, this, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityThread.StartActivity(intent, this, requestCode);
        }

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                ActivityThread.Finish(this);
            }
        }

        public virtual void Recreate()
        {
            ActivityThread.Recreate(this);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        // This activity ends and the one below comes back.
        public virtual bool NavigateUpTo(Intent upIntent)
        {
            // upIntent is not used here; this only finishes the activity. Android instead
            // navigates to the activity named by the intent, finishing this one on the way.
            Finish();
            return true;
        }

        // No parent activity is declared, so there is nowhere to go up to.
        public virtual bool OnNavigateUp()
        {
            return false;
        }

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnDetachedFromWindow()
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityCreated(this, savedInstanceState);
            }
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnStart()
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityStarted(this);
            }
        }

        protected virtual void OnResume()
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityResumed(this);
            }
        }

        protected virtual void OnPause()
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityPaused(this);
            }
        }

        protected virtual void OnStop()
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityStopped(this);
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (var callback in Application.LifecycleCallbacks)
            {
                callback.OnActivityDestroyed(this);
            }
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        // Called when the window is shown and when it goes away (Forms' platform hooks in here).
        internal virtual void OnWindowAttached()
        {
        }

        internal virtual void OnWindowDetached()
        {
        }

        internal void PerformCreate()
        {
            // Always passes a null bundle, unlike Android, which hands onCreate the saved state
            // when an activity is recreated.
            OnCreate(null);
            State = LifecycleState.Created;
        }

        internal void PerformStart(bool restart)
        {
            if (restart)
            {
                OnRestart();
            }
            OnStart();
            State = LifecycleState.Started;
        }

        // The window is shown after the first resume.
        internal void PerformResume()
        {
            OnResume();
            State = LifecycleState.Resumed;
            if (!IsWindowAttached)
            {
                IsWindowAttached = true;
                OnAttachedToWindow();
                OnWindowAttached();
            }
        }

        internal void PerformPause()
        {
            OnPause();
            State = LifecycleState.Paused;
        }

        internal void PerformStop()
        {
            OnStop();
            State = LifecycleState.Stopped;
        }

        internal void PerformDestroy()
        {
            if (IsWindowAttached)
            {
                IsWindowAttached = false;
                OnWindowDetached();
                OnDetachedFromWindow();
            }
            OnDestroy();
            State = LifecycleState.Destroyed;
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}
