using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Droid.Shared;
using TALRETRA.Guardian.Droid.Shared.Services;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Droid
{
    /// <summary>
    /// Hosts the Forms app. SingleTask, so the sign-in deep link (sent while the sign-in activity
    /// is still on top) and notification taps reach OnNewIntent of the running instance.
    /// </summary>
    [Activity(Label = "Guardian", LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = GuardianSettings.GuardianBundleId, DataHost = "local", DataPath = "/auth-complete")]
    public class MainActivity : MainActivityBase
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            // OnInit reads the settings and the push service, so both are set first.
            Settings.Current = new GuardianSettings();
            DependencyService.Register<IPushNotificationService, AndroidPushNotificationService>();
            // The welcome pages are this app's drawables (blank where the image is missing).
            WelcomeExperienceService.Instance.WelcomeExperienceImages = new System.Collections.Generic.List<string> { "welcome_1.png", "welcome_2.png", "welcome_3.png" };

            OnInit(bundle);
        }
    }
}
