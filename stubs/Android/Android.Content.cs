// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res (no Android here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string NotificationService = "notification";
        public const string PowerService = "power";

        // The device has one of each system service, shared by every context.
        static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>
        {
            [ActivityService] = new ActivityManager(),
            [AlarmService] = new AlarmManager(),
            [ClipboardService] = new ClipboardManager(),
            [NotificationService] = new NotificationManager(),
            [PowerService] = new PowerManager(),
        };

        public Java.Lang.Object GetSystemService(string name) => SystemServices.TryGetValue(name, out var service) ? service : null;

        public virtual void StartActivity(Intent intent) => MainLoop.Run(() => ActivityStack.Start(intent));

        public Context ApplicationContext => Application.Context;

        public Resources Resources => Resources.Device;

        public AssetManager Assets => AssetManager.Device;

        public string PackageName => StandInDevice.PackageName;

        public PackageManager PackageManager => PackageManager.Device;

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Java.IO.File FilesDir => AppDir("files");

        public Java.IO.File CacheDir => AppDir("cache");

        static Java.IO.File AppDir(string name) => new Java.IO.File(Directory.CreateDirectory(Path.Combine(StandInDevice.DataDir, name)).FullName);
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle _extras;
        string _type;

        /// <summary>
        /// The packageContext argument is ignored here, while Android's Intent(Context, Class) uses
        /// it to supply the package name of the component it names.
        /// </summary>
        public Intent(Context packageContext, System.Type type) => ComponentType = type;

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>Stand-in for the intent's component: the class an explicit intent names.</summary>
        public System.Type ComponentType { get; set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public List<string> Categories { get; } = new List<string>();

        public ActivityFlags Flags { get; set; }

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetType(string type)
        {
            _type = type;
            Data = null;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(b => b.PutString(name, value));

        public Intent PutExtra(string name, bool value) => Put(b => b.PutBoolean(name, value));

        public Intent PutExtra(string name, IParcelable value) => Put(b => b.PutParcelable(name, value));

        public string GetStringExtra(string name) => _extras?.GetString(name);

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        Intent Put(Action<Bundle> put)
        {
            put(_extras ??= new Bundle());
            return this;
        }

        public override string ToString() =>
            "Intent { " + (Action != null ? "act=" + Action + " " : "") + (_type != null ? "typ=" + _type + " " : "")
            + (Data != null ? "dat=" + Data + " " : "") + (ComponentType != null ? "cmp=" + ComponentType.FullName + " " : "") + "}";
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x00008000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public enum TrimMemory
    {
        RunningModerate = 5,
        RunningLow = 10,
        RunningCritical = 15,
        UiHidden = 20,
        Background = 40,
        Moderate = 60,
        Complete = 80,
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public string Text { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Label { get; set; }
        public bool Enabled { get; set; }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Device = new PackageManager();

        /// <summary>The app's activities that match, then the device's own app for a link it can open.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            // The flags argument is ignored in this stub, whereas Android uses the query flags to
            // filter which activities are returned.
            var found = ActivityStack.Resolve(intent).Select(t => new ResolveInfo(t.FullName)).ToList();
            if (ActivityStack.DeviceOpens(intent))
                found.Add(new ResolveInfo("device"));
            return found;
        }

        /// <summary>
        /// Any package name gives this app's assembly version here, while Android throws
        /// PackageManager.NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var assembly = StandInDevice.AppAssembly;
            var version = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                ?? assembly?.GetName().Version?.ToString();
            return new PackageInfo { PackageName = packageName, VersionName = version };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(string name) => Name = name;

        /// <summary>Stand-in: the activity that would handle the intent ("device" for the device's own apps).</summary>
        public string Name { get; }
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Device = new AssetManager();

        /// <summary>The app's assets are the files under Assets/ beside the app.</summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Device = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics
        {
            WidthPixels = StandInDevice.WidthPixels,
            HeightPixels = StandInDevice.HeightPixels,
            Density = StandInDevice.Density,
        };

        /// <summary>
        /// Always day mode in this stub, whereas on a device the night bits follow the system's
        /// dark theme setting.
        /// </summary>
        public Configuration Configuration => new Configuration { UiMode = UiMode.TypeNormal | UiMode.NightNo };

        /// <summary>Looks the name up in the app's generated Resource class (e.g. Resource.Drawable.icon); 0 when it has none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // The defPackage argument is ignored here, so only this app's Resource class is
            // searched, while Android looks the name up in the given package.
            var resource = StandInDevice.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
            var kind = resource?.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1));
            var field = kind?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field?.GetValue(null) is int id ? id : 0;
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public UiMode UiMode { get; set; }
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
    }

    public class ColorStateList : Java.Lang.Object
    {
        readonly int[][] _states;
        readonly int[] _colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            _states = states;
            _colors = colors;
        }

        /// <summary>The colour of the first state set the view's states satisfy (a negative id means "not in that state").</summary>
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < _states.Length; i++)
            {
                if (_states[i].All(s => s < 0 ? !stateSet.Contains(-s) : stateSet.Contains(s)))
                    return _colors[i];
            }
            return defaultColor;
        }
    }
}
