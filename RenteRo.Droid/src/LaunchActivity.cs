/*
 * Opens FullScreenActivity for a named form and passes the parameters as string list extras,
 * either as a fresh task from the application context or for a result from the current activity.
 */
using Android.App;
using Android.Content;
using RenteRo.Droid;
using RenteRo.Helpers;
using RenteRo.Views;
using System.Collections.Generic;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(LaunchActivity))]
namespace RenteRo.Droid
{
    public class LaunchActivity : ILaunchActivity
    {
        /// <summary>
        /// Flattens the dictionary into two lists filled in one loop, so index i of paramKeys
        /// matches index i of paramVals. NewTask is needed because the start comes from the
        /// application context, not from an activity.
        /// </summary>
        void ILaunchActivity.LaunchActivity(string formName, IDictionary<string, string> namedParameters)
        {
            Intent intent = new Intent(Application.Context, typeof(FullScreenActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra("FormName", formName);

            var keys = new List<string>();
            var vals = new List<string>();
            foreach (var kvp in namedParameters)
            {
                keys.Add(kvp.Key);
                vals.Add(kvp.Value);
            }

            intent.PutStringArrayListExtra("paramKeys", keys);
            intent.PutStringArrayListExtra("paramVals", vals);

            Application.Context.StartActivity(intent);
        }
        /// <summary>
        /// Sends only values, with no paramKeys extra, and starts from the current activity for a
        /// result with request code 10000; NoAnimation suppresses the transition.
        /// </summary>
        void ILaunchActivity.LaunchActivity(string formName, IEnumerable<string> parameters)
        {
            Intent intent = new Intent(Application.Context, typeof(FullScreenActivity));
            intent.AddFlags(ActivityFlags.NoAnimation);
            intent.PutExtra("FormName", formName);

            var vals = new List<string>(parameters);

            intent.PutStringArrayListExtra("paramVals", vals);

            (Application.Context as MainApp).CurrentActivity.StartActivityForResult(intent, 10000);
        }
    }
}
