/*
 * Starts a second Xamarin.Forms host activity whose content is chosen by extras on its launching
 * Intent: a form name plus either matched key and value lists or a bare value list. OnCreate reads
 * the extras, builds a FullScreenApp from them and loads it. The other overrides only pass through
 * to the base class. SingleInstance launch mode keeps one instance of this activity, in a task of
 * its own.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Support.V4.View;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using System.Collections.Generic;
using Android.Graphics;

namespace RenteRo.Droid
{
    [Activity(Label = "HW Viewer", Theme = "@style/AppFullScreenTheme", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class FullScreenActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The toolbar and tab layouts must be set before base.OnCreate, which uses them when
            // it builds the activity's views.
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.toolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.tabs;
            base.OnCreate(savedInstanceState);

            FullScreenApp app;
            string formName = Intent.GetStringExtra("FormName");
            IList<string> keys = Intent.GetStringArrayListExtra("paramKeys");
            IList<string> vals = Intent.GetStringArrayListExtra("paramVals");
            if(keys != null)
            {
                var dict = new Dictionary<string, string>();
                // Pairs are cut to the shorter list, so 3 keys and 2 values give 2 entries. A
                // repeated key makes Add throw.
                for(int i = 0; i< (keys.Count <= vals.Count ? keys.Count : vals.Count); ++i)
                    dict.Add(keys[i], vals[i]);
                app = new FullScreenApp(formName, dict, new List<string>());
            }
            else
                app = new FullScreenApp(formName, new Dictionary<string, string>(), vals);
            LoadApplication(app);
        }
        public override bool NavigateUpTo(Intent upIntent)
        {
            return base.NavigateUpTo(upIntent);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        public override bool OnNavigateUp()
        {
            return base.OnNavigateUp();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
        }
        public override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
        }

    }
}
