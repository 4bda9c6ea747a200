// Stand-in only (not an Android API): the settings of the stand-in device that the host runner sets
// and the stand-ins read: the app-data folder (kept between runs), the device's location, and what
// the app asked the device to open (links, e-mails), so a run can list it, and the push service it is
// connected to; and what the host reads of it:
// the running activities, the maps shown, the notification tray and the alarms set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Gms.Maps;

namespace Android.StandIn
{
    public static class StandInDevice
    {
        public static string DataDir { get; set; } =
            Environment.GetEnvironmentVariable("DEVICE_STATE_DIR") ?? Path.Combine(Environment.CurrentDirectory, "device-state");

        public static double Latitude { get; set; } = -33.8688;
        public static double Longitude { get; set; } = 151.2093;

        public static List<string> Opened { get; } = new List<string>();

        /// <summary>The push service ("host:port") the Firebase stand-in fetches this device's messages from; none: no message arrives.</summary>
        public static string PushServer { get; set; }

        static string _packageName;

        /// <summary>The app's package name (Context.PackageName); by default the launched assembly's name.</summary>
        public static string PackageName
        {
            get => _packageName ?? AppAssembly?.GetName().Name.ToLowerInvariant();
            set => _packageName = value;
        }

        public static int WidthPixels { get; set; } = 1080;
        public static int HeightPixels { get; set; } = 2340;
        public static float Density { get; set; } = 2.625f;

        /// <summary>Permissions the device refuses; it grants every other one.</summary>
        public static HashSet<string> DeniedPermissions { get; } = new HashSet<string>();

        /// <summary>The app launched: its manifest attributes, version and generated Resource ids are read from it.</summary>
        public static Assembly AppAssembly { get; private set; }

        /// <summary>The running activities, bottom first; the last is the one shown.</summary>
        public static IReadOnlyList<Activity> Activities => ActivityStack.Running;

        public static Activity CurrentActivity => ActivityStack.Running.LastOrDefault();

        /// <summary>The maps of the map views alive now.</summary>
        public static IReadOnlyList<GoogleMap> Maps => MapView.Live;

        public static NotificationManager Notifications => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        public static AlarmManager Alarms => (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);

        /// <summary>Starts the app as the home screen does: its [Activity(MainLauncher = true)], on the main thread.</summary>
        public static void Launch(Assembly app)
        {
            AppAssembly = app;
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Application.Context, launcher) { Action = Intent.ActionMain }
                .AddCategory(Intent.CategoryLauncher)
                .AddFlags(ActivityFlags.NewTask);
            StandInMainThread.Invoke(() => Application.Context.StartActivity(intent));
        }
    }
}
