/*
 * Android notification manager, registered with DependencyService by the assembly attribute.
 * Initialize must run first: it stores the activity that notification taps open and the push
 * service, and creates the notification channel. ScheduleNotification drops duplicates through the
 * base Deduped check. With a time it sets an RTC wake-up alarm whose broadcast reaches
 * AlarmHandler, which calls Show later; without one it calls Show at once. Show posts the
 * notification, unless settings hide flight completion reminders, and reports it to the push
 * service either way. On Android 13 and later, GetPermissionForPostNotifications requests the
 * runtime permission to post.
 */
using System;
using TALRETRA.Guardian.Common.Services.Notifications;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AlarmManager = Android.App.AlarmManager;
using Application = Android.App.Application;
using Android.Media;
using AndroidX.Core.App;
using Xamarin.Forms;
using Xamarin.Essentials;
using TALRETRA.Guardian.Common.Services;
using AndroidX.Core.Content;
using Android;
using Android.Content.PM;
using System.Linq;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Settings;
using AndroidPermission = Android.Content.PM.Permission;

[assembly: Xamarin.Forms.Dependency(typeof(TALRETRA.Guardian.Droid.Shared.Services.Notifications.AndroidNotificationManager))]
namespace TALRETRA.Guardian.Droid.Shared.Services.Notifications
{
    public class AndroidNotificationManager : BaseNotificationManager
    {
        /// <summary>
        /// Derived from the bundle id; for example "app" gives "app.generalNotifications". The same
        /// id is used to create the channel and to build each notification.
        /// </summary>
        public static string GeneralNotificationsChannelId => Settings.BundleId + ".generalNotifications";

        /// <summary>
        /// Activity opened when a notification is tapped; null until Initialize runs.
        /// </summary>
        Type _mainActivity;
        /// <summary>
        /// Makes channel creation happen at most once per instance.
        /// </summary>
        bool _channelInitialized = false;
        IPushNotificationService _pushService;
        /// <summary>
        /// Request code passed with the notification permission request.
        /// </summary>
        int _requestCode = 8;

        /// <summary>
        /// Show depends on _mainActivity and _pushService, so this must be called before any
        /// notification is shown.
        /// </summary>
        public override void Initialize(Type mainActivity)
        {
            _mainActivity = mainActivity;
            _pushService = DependencyService.Get<IPushNotificationService>();

            CreateNotificationChannel();
        }

        public override void ScheduleNotification(string title, string message, IDictionary<string, string> additionalData, DateTime? notifyTime = null)
        {
            if (Deduped(additionalData))
            {
                return;
            }

            // Creates the channel here if Initialize has not done so.
            if (!_channelInitialized)
            {
                CreateNotificationChannel();
            }

            if (notifyTime != null)
            {
                // Explicit broadcast to AlarmHandler. Title, message and every additional pair go
                // in as string extras, though AlarmHandler forwards only four known keys.
                Intent intent = new Intent(Platform.AppContext, typeof(AlarmHandler));
                intent.PutExtra("title", title);
                intent.PutExtra("message", message);

                // pass along any additional data to the alarm handler
                if (additionalData != null)
                {
                    foreach ((string key, string value) in additionalData)
                    {
                        intent.PutExtra(key, value);
                    }
                }

                // From API 31 a mutability flag is required, so Immutable is added there. Every
                // scheduled alarm uses request code 0 and the same target, and extras don't count
                // when matching pending intents. So CancelCurrent cancels the intent of an alarm
                // scheduled earlier.
                PendingIntentFlags flags = (int)Build.VERSION.SdkInt >= 31
                    ? PendingIntentFlags.Immutable | PendingIntentFlags.CancelCurrent
                    : PendingIntentFlags.CancelCurrent;

                PendingIntent pendingIntent = PendingIntent.GetBroadcast(Platform.AppContext, 0, intent, flags);
                // Converted to milliseconds since the Unix epoch in UTC, as RTC alarm types
                // expect.
                long triggerTime = GetNotifyTime((DateTime)notifyTime);
                AlarmManager alarmManager = Platform.AppContext.GetSystemService(Context.AlarmService) as AlarmManager;
                // RtcWakeup measures wall-clock time and wakes the device when the alarm fires.
                alarmManager.Set(AlarmType.RtcWakeup, triggerTime, pendingIntent);
            }
            else
            {
                Show(title, message, additionalData);
            }
        }

        public void Show(string title, string message, IDictionary<string, string> additionalData)
        {
            var notificationManager = Platform.AppContext.GetSystemService(Context.NotificationService) as NotificationManager;

            // Tapping opens the stored main activity with every additional pair as extras. The
            // message is added under LaunchedFromNotification, and ClearTop reuses an existing
            // instance in the task.
            var intent = new Intent(Platform.AppContext, _mainActivity);

            if (additionalData != null)
            {
                foreach ((string key, string value) in additionalData)
                {
                    intent.PutExtra(key, value);
                }
            }

            intent.PutExtra("LaunchedFromNotification", message);
            intent.AddFlags(ActivityFlags.ClearTop);

            // The id is the highest active notification id plus one, so a new notification never
            // replaces an active one. It is also the pending intent's request code, so each
            // notification opens with its own extras.
            int iterator = notificationManager.GetActiveNotifications().Select(n => n.Id).DefaultIfEmpty(0).Max();
            iterator++;

            // OneShot lets each tap intent fire once. UpdateCurrent refreshes extras if a matching
            // intent exists, which the unique request code makes unlikely.
            PendingIntentFlags flags = (int)Build.VERSION.SdkInt >= 31
                ? PendingIntentFlags.Immutable | PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent
                : PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent;

            var pendingIntent = PendingIntent.GetActivity(Platform.AppContext, iterator, intent, flags);
            // Resolves the small icon by resource name at runtime, using the application's
            // package name.
            int resourceIdentifier = Platform.AppContext.Resources.GetIdentifier("ic_notification", "drawable", Platform.AppContext.PackageName);

            var builder = new NotificationCompat.Builder(Platform.AppContext, GeneralNotificationsChannelId)
                         .SetContentIntent(pendingIntent)
                         .SetChannelId(GeneralNotificationsChannelId)
                         .SetSmallIcon(resourceIdentifier)
                         .SetTicker(title)
                         .SetContentTitle(title)
                         .SetVisibility(NotificationCompat.VisibilityPublic)
                         .SetContentText(message)
                         .SetPriority(NotificationCompat.PriorityMax)
                         .SetStyle(new NotificationCompat.BigTextStyle().BigText(message))
                         .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                         .SetAutoCancel(true);

            Notification notification = builder.Build();

            var inboxStyle = new NotificationCompat.InboxStyle();
            string[] events = new string[6];
            // Sets a title for the Inbox in expanded layout

            inboxStyle.SetBigContentTitle(title + " details:");

            // Moves events into the expanded layout
            foreach (string eventKey in events)
            {
                inboxStyle.AddLine(eventKey);
            }

            builder.SetStyle(inboxStyle);

            // Skipped only when the data marks a flight completion reminder and the setting hides
            // expired-flight system notifications. The push service is still told about it below.
            if (!additionalData.IsFlightRequiresCompletionReminder() || !Settings.HideFlightExpiredSystemNotification)
            {
                notificationManager.Notify(iterator, notification);
            }

            // alertId stays null when the data is null or has no "alertId" key. It becomes the
            // model's AlertSubscriptionId.
            string alertId = null;
            if (additionalData != null)
            {
                _ = additionalData.TryGetValue("alertId", out alertId);
            }
            PushNotificationModel model = new PushNotificationModel
            {
                AlertSubscriptionId = alertId,
                Message = message,
                AdditionalData = additionalData,
            };
            _pushService.ReceivedNotification(model);
        }

        /// <summary>
        /// Only Android 13 and later need this runtime permission; on older versions nothing
        /// happens. The request is made from the current activity with request code 8.
        /// </summary>
        public override void GetPermissionForPostNotifications()
        {
            BuildVersionCodes version = Build.VERSION.SdkInt;
            if (version >= BuildVersionCodes.Tiramisu)
            {
                AndroidPermission notificationPermission = ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.PostNotifications);

                if (notificationPermission != AndroidPermission.Granted)
                {
                    // permission not granted; request it
                    ActivityCompat.RequestPermissions(Platform.CurrentActivity, new string[] { Manifest.Permission.PostNotifications }, _requestCode);
                }
            }
        }

        void CreateNotificationChannel()
        {
            if (_channelInitialized)
            {
                return;
            }

            var notificationManager = Platform.AppContext.GetSystemService(Context.NotificationService) as NotificationManager;

            // Channels exist only from API 26. On older versions none is created, but the flag is
            // still set so this is not retried.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var channel = new NotificationChannel(GeneralNotificationsChannelId, "General Notifications", NotificationImportance.Default)
                {
                    Description = "General notification messages appear in this channel"
                };
                notificationManager?.CreateNotificationChannel(channel);
            }

            _channelInitialized = true;
        }

        long GetNotifyTime(DateTime notifyTime)
        {
            // ConvertTimeToUtc treats Local and Unspecified times as local time and leaves UTC
            // times unchanged.
            DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            // Seconds between DateTime.MinValue and the Unix epoch. Subtracting them rebases the
            // ticks so that dividing by ticks per millisecond gives epoch milliseconds. A UTC time
            // 10 seconds after the epoch yields 10000.
            double epochDiff = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;
            long utcAlarmTimeInMillis = utcTime.AddSeconds(-epochDiff).Ticks / TimeSpan.TicksPerMillisecond;
            return utcAlarmTimeInMillis;
        }
    }
}
