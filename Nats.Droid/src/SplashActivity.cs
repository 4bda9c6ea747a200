/*
 * Declares the launcher activity. All of its behavior comes from the shared splash base class,
 * typed on MainActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using TALRETRA.Guardian.Droid.Shared;

namespace Nats.Droid
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack.
    /// </summary>
    [Activity(Label = "Drone Assist", MainLauncher = true, NoHistory = true, Icon = "@drawable/icon", Theme = "@style/MyTheme.Splash", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SplashActivity : SplashActivityBase<MainActivity>
    {
    }
}
