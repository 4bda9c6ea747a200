// Drone Assist as the tests run it with their own settings object: the product check, the drone
// registration scheme and the airborne state, off in every variant, are on here. Started like the host
// runner, with the same options and commands.
using Android.App;
using Android.OS;
using Nats.Common;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Droid.Shared;
using TALRETRA.Guardian.Droid.Shared.Services;
using Xamarin.Forms;

namespace TALRETRA.TestApp
{
    public class TestSettings : NatsSettings
    {
        public override bool RequireProductCheck => true;

        public override bool ShowDroneRegistrationScheme => true;

        /// <summary>Airborne and landed on a started flight's page, which no environment turns on.</summary>
        public TestSettings() => Env.EnableAirborneState = true;
    }

    [Activity(Label = "Drone Assist (tests)", MainLauncher = true, NoHistory = true)]
    public class TestSplashActivity : SplashActivityBase<TestMainActivity>
    {
    }

    [Activity(Label = "Drone Assist (tests)", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }, DataScheme = NatsSettings.NatsBundleId, DataHost = "local", DataPath = "/auth-complete")]
    public class TestMainActivity : MainActivityBase
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            Settings.Current = new TestSettings();
            DependencyService.Register<IPushNotificationService, AndroidPushNotificationService>();
            OnInit(bundle);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            return Host.Program.Run(args, typeof(Program).Assembly);
        }
    }
}
