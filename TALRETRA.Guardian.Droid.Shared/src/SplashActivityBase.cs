/*
 * Splash screen base class. Each time it resumes, it runs a background task that only writes log
 * lines. It then starts activity T on the UI thread and finishes itself.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using TALRETRA.Guardian.Droid.Shared.Themes;
using TALRETRA.Guardian.Common.Themes;

namespace TALRETRA.Guardian.Droid.Shared
{
    public class SplashActivityBase<T> : Activity where T : MainActivityBase
    {
        /// <summary>
        /// Log tag made from "X:" plus this generic type's name.
        /// </summary>
        static readonly string TAG = "X:" + typeof(SplashActivityBase<T>).Name;      

        protected override void OnResume()
        {
            base.OnResume();

            Task startupWork = new Task(() =>
            {
                global::Android.Util.Log.Debug(TAG, "Performing some startup work that takes a bit of time.");    
                global::Android.Util.Log.Debug(TAG, "Working in the background - important stuff.");                
            });

            // The continuation runs on the synchronization context captured in OnResume, so
            // StartActivity and Finish run on the UI thread.
            startupWork.ContinueWith(t =>
            {
                global::Android.Util.Log.Debug(TAG, "Work is finished - start Activity1.");
                StartActivity(new Intent(Application.Context, typeof(T)));
                // Finishing removes the splash from the back stack, so Back from T does not return
                // to it.
                Finish();
            }, TaskScheduler.FromCurrentSynchronizationContext());

            startupWork.Start();
        }
    }
}
