using Android.App;
using Android.Content.PM;
using TALRETRA.Guardian.Droid.Shared;

namespace TALRETRA.Guardian.Droid
{
    /// <summary>
    /// The launcher: shows the splash theme, then hands over to MainActivity. NoHistory drops it
    /// from the back stack.
    /// </summary>
    [Activity(Label = "Guardian", MainLauncher = true, NoHistory = true, Icon = "@drawable/icon", Theme = "@style/MyTheme.Splash", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SplashActivity : SplashActivityBase<MainActivity>
    {
    }
}
