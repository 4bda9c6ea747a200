// Stand-in for Mono.Android's Android.App (no Android here): activities with their lifecycle, the notification,
// alarm and activity services, pending intents and the manifest attributes; only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;

namespace Android.App
{
    public class Activity : Context
    {
        internal enum State { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

        internal State LifecycleState = State.New;

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => LifecycleState == State.Destroyed;

        /// <summary>Stand-in: the view set with SetContentView.</summary>
        public Android.Views.View ContentView { get; private set; }

        public void SetContentView(Android.Views.View view)
        {
            ContentView?.DispatchDetachedFromWindow();
            ContentView = view;
            view.DispatchAttachedToWindow();
        }

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityStack.Finished(this);
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        internal bool Busy;

        /// <summary>Runs the lifecycle callback of the new state; an activity that finished in it is then ended.</summary>
        internal void MoveTo(State state)
        {
            Busy = true;
            try
            {
                switch (state)
                {
                    // OnCreate always gets a null bundle here, as on a fresh launch; Android
                    // passes the saved state when it recreates an activity.
                    case State.Created: OnCreate(null); break;
                    case State.Started: OnStart(); break;
                    case State.Resumed: OnResume(); break;
                    case State.Paused: OnPause(); break;
                    case State.Stopped: OnStop(); break;
                    case State.Destroyed:
                        OnDestroy();
                        ContentView?.DispatchDetachedFromWindow();
                        break;
                }
            }
            finally
            {
                Busy = false;
            }
            LifecycleState = state;
            if (IsFinishing)
                ActivityStack.Finished(this);
        }

        internal void DeliverNewIntent(Intent intent)
        {
            Busy = true;
            try
            {
                OnNewIntent(intent);
            }
            finally
            {
                Busy = false;
            }
        }
    }

    /// <summary>
    /// The device's task: the running activities, bottom first. Starting an activity pauses the one on top,
    /// creates, starts and resumes the new one, then stops the old one; finishing runs pause, stop and destroy
    /// and brings the one below back.
    /// </summary>
    internal static class ActivityStack
    {
        internal static readonly List<Activity> Running = new List<Activity>();

        static Activity Top => Running.LastOrDefault();

        internal static void Start(Intent intent)
        {
            var type = intent.ComponentType ?? Resolve(intent).FirstOrDefault();
            if (type == null)
            {
                // Here a fixed list of actions and schemes decides whether an outside app takes
                // the intent, and such an intent is only recorded in StandInDevice.Opened. On
                // Android this depends on the installed apps, and the chosen app is launched.
                if (!DeviceOpens(intent))
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                var target = intent.Action == Intent.ActionChooser ? intent.Extras.GetParcelable(Intent.ExtraIntent) as Intent : intent;
                StandInDevice.Opened.Add(target.Data?.ToString() ?? target.Extras?.GetParcelable(Intent.ExtraStream)?.ToString() ?? target.ToString());
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("Not an activity: " + intent);

            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            var singleTop = mode != LaunchMode.Multiple || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask))
                Clear(0);

            var existing = Running.LastOrDefault(a => a.GetType() == type);
            if (existing != null && (intent.Flags.HasFlag(ActivityFlags.ClearTop) || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance))
            {
                Clear(Running.IndexOf(existing) + 1);
                if (!singleTop)
                {
                    Clear(Running.IndexOf(existing));
                    existing = null;
                }
            }

            if (existing != null && existing == Top && singleTop)
            {
                // The activity on top gets the intent instead of a new instance.
                if (existing.LifecycleState == Activity.State.Resumed)
                    existing.MoveTo(Activity.State.Paused);
                if (existing.LifecycleState == Activity.State.Stopped)
                    existing.MoveTo(Activity.State.Started);
                existing.DeliverNewIntent(intent);
                existing.MoveTo(Activity.State.Resumed);
                return;
            }

            var previous = Top;
            if (previous?.LifecycleState == Activity.State.Resumed)
                previous.MoveTo(Activity.State.Paused);

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Running.Add(activity);
            foreach (var state in new[] { Activity.State.Created, Activity.State.Started, Activity.State.Resumed })
            {
                if (activity.IsFinishing)
                    break;
                activity.MoveTo(state);
            }

            if (previous != null && Running.Contains(previous) && previous != Top)
            {
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    previous.Finish();
                else if (previous.LifecycleState == Activity.State.Paused)
                    previous.MoveTo(Activity.State.Stopped);
            }
        }

        internal static void Finished(Activity activity)
        {
            // Inside one of its own callbacks, it is ended once the callback returns.
            if (!Running.Contains(activity) || activity.Busy)
                return;
            var wasTop = activity == Top;
            End(activity);
            var top = Top;
            if (wasTop && top != null)
            {
                if (top.LifecycleState == Activity.State.Stopped)
                    top.MoveTo(Activity.State.Started);
                if (top.LifecycleState != Activity.State.Resumed)
                    top.MoveTo(Activity.State.Resumed);
            }
        }

        /// <summary>Ends every activity from index on, top first, without resuming the ones below.</summary>
        static void Clear(int index)
        {
            for (var i = Running.Count - 1; i >= index; i--)
                End(Running[i]);
        }

        static void End(Activity activity)
        {
            Running.Remove(activity);
            if (activity.LifecycleState == Activity.State.Resumed)
                activity.MoveTo(Activity.State.Paused);
            if (activity.LifecycleState == Activity.State.Started || activity.LifecycleState == Activity.State.Paused)
                activity.MoveTo(Activity.State.Stopped);
            activity.MoveTo(Activity.State.Destroyed);
        }

        /// <summary>The app's activities whose [IntentFilter] takes the intent.</summary>
        internal static IEnumerable<System.Type> Resolve(Intent intent)
        {
            if (intent.ComponentType != null)
                return new[] { intent.ComponentType };
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Activity).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Takes(intent)))
                .OrderBy(t => t.Assembly != StandInDevice.AppAssembly) // the launched app's own activity first
                .ToList();
        }

        /// <summary>The device's own apps: a browser, dialler, mail and maps app for links, and the share sheet.</summary>
        internal static bool DeviceOpens(Intent intent) =>
            intent.Action == Intent.ActionChooser || intent.Action == Intent.ActionSend
            || intent.Action == Intent.ActionView && new[] { "http", "https", "tel", "mailto", "sms", "geo", "market" }.Contains(intent.Data?.Scheme);
    }

    public class Application : Context
    {
        static Application _context;

        public static Context Context => _context ??= new Application();
    }

    public class Service : Context
    {
    }

    public class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            // These figures come from the .NET GC and this process's working set, unlike Android,
            // which reports the device's total and available RAM.
            outInfo.AvailMem = info.TotalAvailableMemoryBytes - System.Environment.WorkingSet;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
            public long AvailMem { get; set; }
        }
    }

    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 0x10,
    }

    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public const string ExtraBigText = "android.bigText";

        public string ChannelId { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string TickerText { get; set; }
        public int Icon { get; set; }
        public int Priority { get; set; }
        public int Visibility { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public NotificationFlags Flags { get; set; }
        public Bundle Extras { get; } = new Bundle();
    }

    /// <summary>The notification tray: the channels created and the notifications posted (Active) that are still shown.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public List<NotificationChannel> Channels { get; } = new List<NotificationChannel>();

        public List<Android.Service.Notification.StatusBarNotification> Active { get; } = new List<Android.Service.Notification.StatusBarNotification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Active)
            {
                // A channel with a known id is replaced whole here, importance included. Android
                // keeps the existing channel, updates only its name and description, and never
                // raises its importance.
                Channels.RemoveAll(c => c.Id == channel.Id);
                Channels.Add(channel);
            }
        }

        /// <summary>Posts or replaces notification id; from API 26 one on a channel that was never created is dropped.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (Active)
            {
                if ((int)Build.VERSION.SdkInt >= 26 && Channels.All(c => c.Id != notification.ChannelId))
                    return;
                Active.RemoveAll(n => n.Id == id);
                Active.Add(new Android.Service.Notification.StatusBarNotification(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (Active)
                Active.RemoveAll(n => n.Id == id);
        }

        public void CancelAll()
        {
            lock (Active)
                Active.Clear();
        }

        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (Active)
                return Active.ToArray();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x04000000,
        UpdateCurrent = 0x08000000,
        CancelCurrent = 0x10000000,
        OneShot = 0x40000000,
    }

    public class PendingIntent : Java.Lang.Object
    {
        readonly bool _broadcast;
        bool _sent;

        PendingIntent(bool broadcast, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            _broadcast = broadcast;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        /// <summary>Stand-in: what the pending intent will start or broadcast.</summary>
        public Intent Intent { get; }

        public int RequestCode { get; }

        public PendingIntentFlags Flags { get; }

        /// <summary>
        /// Each call makes a new object here, and apart from OneShot in Send the flags change
        /// nothing. Android returns the existing pending intent for a matching request and applies
        /// UpdateCurrent or CancelCurrent to it.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent(false, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent(true, requestCode, intent, flags);

        /// <summary>Starts the activity (as from outside the app, in a new task) or delivers the broadcast to its receiver.</summary>
        public void Send()
        {
            if (_sent && Flags.HasFlag(PendingIntentFlags.OneShot))
                throw new CanceledException();
            _sent = true;
            if (!_broadcast)
            {
                Intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(Intent);
                return;
            }
            var receiver = (BroadcastReceiver)Activator.CreateInstance(Intent.ComponentType);
            MainLoop.Run(() => receiver.OnReceive(Application.Context, Intent));
        }

        /// <summary>Android counts two pending intents as one when kind, request code, action, data and class match (extras aside).</summary>
        internal bool SameAs(PendingIntent other) =>
            _broadcast == other._broadcast && RequestCode == other.RequestCode && Intent.ComponentType == other.Intent.ComponentType
            && Intent.Action == other.Intent.Action && Intent.Data?.ToString() == other.Intent.Data?.ToString();

        public class CanceledException : Exception
        {
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
    }

    /// <summary>The alarm service: the alarms set and not yet fired (Scheduled); RunDue fires those whose time has come.</summary>
    public class AlarmManager : Java.Lang.Object
    {
        public List<Alarm> Scheduled { get; } = new List<Alarm>();

        /// <summary>Sets an alarm at a wall-clock time in UTC milliseconds; an alarm with the same pending intent is replaced.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // Here alarms fire exactly at their time and the alarm type is not consulted. Android
            // treats Set times as inexact from API 19, and an Rtc alarm does not wake a sleeping
            // device.
            lock (Scheduled)
            {
                Scheduled.RemoveAll(a => a.Operation.SameAs(operation));
                Scheduled.Add(new Alarm(type, triggerAtMillis, operation));
            }
        }

        /// <summary>Stand-in for the clock reaching a time: fires, in time order, every alarm due at <paramref name="now"/>.</summary>
        public int RunDue(DateTimeOffset now)
        {
            List<Alarm> due;
            lock (Scheduled)
            {
                due = Scheduled.Where(a => a.TriggerAt <= now).OrderBy(a => a.TriggerAtMillis).ToList();
                Scheduled.RemoveAll(due.Contains);
            }
            foreach (var alarm in due)
                alarm.Operation.Send();
            return due.Count;
        }

        public class Alarm
        {
            internal Alarm(AlarmType type, long triggerAtMillis, PendingIntent operation)
            {
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                Operation = operation;
            }

            public AlarmType Type { get; }
            public long TriggerAtMillis { get; }
            public DateTimeOffset TriggerAt => DateTimeOffset.FromUnixTimeMilliseconds(TriggerAtMillis);
            public PendingIntent Operation { get; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPath { get; set; }

        /// <summary>Android's match: the action is listed, every category of the intent (and DEFAULT, as StartActivity adds it) is listed, and the data matches.</summary>
        internal bool Takes(Intent intent)
        {
            var categories = Categories ?? new string[0];
            if (!Actions.Contains(intent.Action) || !intent.Categories.Append(Intent.CategoryDefault).All(categories.Contains))
                return false;
            var data = intent.Data;
            if (DataScheme == null)
                return data == null;
            return data != null && data.Scheme == DataScheme
                && (DataHost == null || data.Host == DataHost)
                && (DataPath == null || data.Path == DataPath);
        }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
            PostTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public int Id { get; }
        public Android.App.Notification Notification { get; }
        public long PostTime { get; }
    }
}
