// Stand-in for the AndroidX binding packages (AppCompat, Core; not served for this target): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.StandIn;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityMax = 2;
        public const int VisibilityPublic = 1;

        public class Builder : Java.Lang.Object
        {
            readonly List<Action<Notification>> _steps = new List<Action<Notification>>();

            public Builder(Context context, string channelId) => Set(n => n.ChannelId = channelId);

            public Builder SetContentIntent(PendingIntent intent) => Set(n => n.ContentIntent = intent);

            public Builder SetChannelId(string channelId) => Set(n => n.ChannelId = channelId);

            public Builder SetSmallIcon(int icon) => Set(n => n.Icon = icon);

            public Builder SetTicker(string tickerText) => Set(n => n.TickerText = tickerText);

            public Builder SetContentTitle(string title) => Set(n => n.Extras.PutString(Notification.ExtraTitle, title));

            public Builder SetContentText(string text) => Set(n => n.Extras.PutString(Notification.ExtraText, text));

            public Builder SetVisibility(int visibility) => Set(n => n.Visibility = visibility);

            public Builder SetPriority(int priority) => Set(n => n.Priority = priority);

            public Builder SetStyle(Style style) => Set(style.ApplyTo);

            public Builder SetSound(Android.Net.Uri sound) => Set(n => n.Sound = sound);

            public Builder SetAutoCancel(bool autoCancel) =>
                Set(n => n.Flags = autoCancel ? n.Flags | NotificationFlags.AutoCancel : n.Flags & ~NotificationFlags.AutoCancel);

            /// <summary>A new notification from what was set so far; later changes to the builder do not reach it.</summary>
            public Notification Build()
            {
                var notification = new Notification();
                foreach (var step in _steps)
                    step(notification);
                return notification;
            }

            Builder Set(Action<Notification> set)
            {
                _steps.Add(set);
                return this;
            }
        }

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void ApplyTo(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string _text;

            public BigTextStyle BigText(string cs)
            {
                _text = cs;
                return this;
            }

            internal override void ApplyTo(Notification notification) => notification.Extras.PutString(Notification.ExtraBigText, _text);
        }

        public class InboxStyle : Style
        {
            string _title;
            readonly List<string> _lines = new List<string>();

            public InboxStyle SetBigContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public InboxStyle AddLine(string cs)
            {
                _lines.Add(cs);
                return this;
            }

            internal override void ApplyTo(Notification notification)
            {
                notification.Extras.PutString("android.title.big", _title);
                // The lines are joined with newlines into one string here, whereas
                // NotificationCompat stores them under this key as an array of CharSequence.
                notification.Extras.PutString("android.textLines", string.Join("\n", _lines));
            }
        }
    }

    public class ActivityCompat : Java.Lang.Object
    {
        /// <summary>The device answers at once: granted, unless the host made it deny that permission.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => AndroidX.Core.Content.ContextCompat.CheckSelfPermission(activity, p)).ToArray();
            MainLoop.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// The answer rests only on the host's deny list in StandInDevice, not on any earlier
        /// request, unlike Android, which reports the app's actual grant state.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) =>
            StandInDevice.DeniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;
    }
}
